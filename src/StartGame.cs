/*
 * A button handler that shows the game view and hides the main menu.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
    public GameObject mainMeumView;
    public GameObject gameView;
    public void StartGameButton()
    {
        gameView.SetActive(true);
        mainMeumView.SetActive(false);
    }
}
