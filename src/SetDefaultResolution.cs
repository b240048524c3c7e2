/*
 * Sets a 640 by 1136 windowed resolution in Awake.
 */
using UnityEngine;

public class SetDefaultResolution : MonoBehaviour
{
    void Awake()
    {
        Screen.SetResolution(640, 1136, false);
    }

}
