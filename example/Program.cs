// The start: does the host's part of the engine for the game's scripts. It builds the objects that
// the scene would hold, calls the scripts' messages each frame as the engine does, turns typed
// lines into the player's taps, keys and passing time, and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The constructor has already run the launch frame, so this prints whatever resolution the scene's
// scripts set in their first Awake and Start.
var host = new Host("PlayerPrefs.txt");
Console.WriteLine($"resolution {Screen.width}x{Screen.height} {(Screen.fullScreen ? "full screen" : "windowed")}");
Console.WriteLine(host.Show());
string line;
// Quit is tested before ReadLine, so once a frame raises Application.quitting no further line is
// read; the loop also ends when input runs out.
while (!host.Quit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(host.Do(line));
}
if (host.Quit)
{
    Console.WriteLine("application quit");
}

public class Host
{
    /// <summary>
    /// Seconds per simulated frame; "wait" divides by it, so "wait 2" runs 16 frames.
    /// </summary>
    public const float Step = 0.125f;
    public readonly GameObject Menu, GameView, GameOverWindow, WaitingWindow;
    public readonly TempData Data;
    public readonly Button Continue, Restart;
    public bool Quit;
    readonly GameObject[] scripted;
    /// <summary>
    /// Objects that have already had Awake and Start; HashSet.Add returns false for a repeat, which
    /// keeps those messages to once per object.
    /// </summary>
    readonly HashSet<GameObject> started = new HashSet<GameObject>();

    /// <summary>Builds the scene, with PlayerPrefs kept in prefsFile, and runs the launch frame.</summary>
    public Host(string prefsFile)
    {
        // Set before any script runs, so even the launch frame's reads and writes go to this file.
        PlayerPrefs.path = prefsFile;
        Time.deltaTime = Step;
        // Application.Quit raises quitting; this flag stops the frame loop in Do and the read loop
        // at the top.
        Application.quitting += () => Quit = true;
        var resolution = new GameObject("Resolution");
        resolution.AddComponent<SetDefaultResolution>();
        Menu = new GameObject("MainMenu");
        GameView = new GameObject("GameView");
        // Inactive objects are skipped by Frame, so GameView's scripts get no Awake or Start until
        // the menu activates it.
        GameView.SetActive(false);
        var startGame = Menu.AddComponent<StartGame>();
        startGame.mainMeumView = Menu;
        startGame.gameView = GameView;
        Data = GameView.AddComponent<TempData>();
        Data.maxScoreGameObject = Child(GameView, "Best");
        Data.curScoreGameObject = Child(GameView, "Score");
        Data.scoreRatioGameObject = Child(GameView, "Multiplier");
        Data.nowTimeGameObject = Child(GameView, "Time");
        // Each label needs a Text component for Show to read.
        foreach (var label in new[] { Data.maxScoreGameObject, Data.curScoreGameObject, Data.scoreRatioGameObject, Data.nowTimeGameObject })
        {
            label.AddComponent<Text>();
        }
        Data.gameItemBoxObject = Child(GameView, "ItemBox");
        Data.gameItemObject_Sun = Item("Sun");
        Data.gameItemObject_Moon = Item("Moon");
        Data.gameItemObject_Star = Item("Star");
        Data.gameItemObject_Unlock = Item("Unlock");
        Data.gameItemList = new GameObject[0];
        GameOverWindow = Data.gameOverWindow = Child(GameView, "GameOverWindow");
        GameOverWindow.SetActive(false);
        var panel = Child(GameOverWindow, "Panel");
        Continue = Child(panel, "Continue").AddComponent<Button>();
        Restart = Child(panel, "Restart").AddComponent<Button>();
        WaitingWindow = Data.waitingWindow = Child(GameView, "WaitingWindow");
        WaitingWindow.SetActive(false);
        WaitingWindow.AddComponent<AutoClose>();
        var adScreen = new GameObject("AdManager");
        adScreen.AddComponent<AdManager>();
        // Sets the order in which each frame sends messages. SendMessage reaches only components
        // on the object itself, so a child such as WaitingWindow must be listed on its own to get
        // its messages.
        scripted = new[] { resolution, Menu, GameView, WaitingWindow, adScreen };
        Frame();
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static GameObject Item(string name)
    {
        var item = new GameObject(name);
        // Show depends on this layout: child 1 is the Marker, and its Image being enabled is what
        // prints a '*' after the item's name.
        Child(item, "Symbol").AddComponent<Image>();
        Child(item, "Marker").AddComponent<Image>().enabled = false;
        return item;
    }

    /// <summary>
    /// A tap lands only if the button's object and every ancestor are active and the button is
    /// interactable.
    /// </summary>
    static bool Lands(Button button) => button.gameObject.activeInHierarchy && button.interactable;

    /// <summary>One frame: Awake and Start on an object's first active frame, then Update and OnGUI.</summary>
    void Frame()
    {
        // Where is lazy and tests each object as the loop reaches it. An object activated by an
        // earlier one's messages therefore runs in the same frame, and one deactivated earlier is
        // skipped.
        foreach (var scene in scripted.Where(scene => scene.activeInHierarchy))
        {
            if (started.Add(scene))
            {
                scene.SendMessage("Awake");
                scene.SendMessage("Start");
            }
            scene.SendMessage("Update");
            scene.SendMessage("OnGUI");
        }
        // Cleared after every frame, so a pressed button or key lasts exactly one frame.
        GUI.pressed = null;
        Input.pressed = null;
    }

    /// <summary>Plays one typed line, runs its frames and returns the screen.</summary>
    public string Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Null unless the line has exactly two words; lines with none or with more than two switch
        // on "" and end in the default case.
        var argument = words.Length == 2 ? words[1] : null;
        var frames = 1;
        switch (words.Length is 1 or 2 ? words[0] : "")
        {
            // Each command is ignored if its target isn't shown, but one frame still runs.
            case "start" when argument == null:
                if (Menu.activeInHierarchy)
                {
                    Menu.SendMessage("StartGameButton");
                }
                break;
            case "tap" when argument is "Sun" or "Moon" or "Star":
                if (GameView.activeInHierarchy)
                {
                    Data.MatchItem(argument);
                }
                break;
            case "continue" when argument == null:
                if (Lands(Continue))
                {
                    GameView.SendMessage("CallVideoAd");
                }
                break;
            case "restart" when argument == null:
                if (Lands(Restart))
                {
                    GameView.SendMessage("GameOver");
                }
                break;
            // GUI.Button returns true for the button whose text matches this argument during the
            // next frame's OnGUI.
            case "ad" when argument != null:
                GUI.pressed = argument;
                break;
            // TryParse fails on a null argument, so "key" with no name is an unknown line.
            case "key" when Enum.TryParse(argument, out KeyCode key):
                Input.pressed = key;
                break;
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                // Math.Round rounds halves to even, so "wait 1.875" gives 15 frames and "wait
                // 0.0625" gives 0. A negative number gives no frames at all.
                frames = (int)Math.Round(seconds / Step);
                break;
            default:
                return "unknown line: " + line;
        }
        for (var i = 0; i < frames && !Quit; i++)
        {
            Frame();
        }
        return Show();
    }

    public string Show()
    {
        // Active views are listed in a fixed order; a view counts only if its parents are active
        // as well.
        var shown = string.Join(" ", new[] { Menu, GameView, GameOverWindow, WaitingWindow }.Where(view => view.activeInHierarchy).Select(view => view.name));
        if (!GameView.activeInHierarchy)
        {
            return "shown: " + shown;
        }
        var box = Data.gameItemBoxObject.transform;
        // ItemBox children in order, each name followed by '*' if its Marker image is enabled.
        var row = Enumerable.Range(0, box.childCount).Select(box.GetChild).Select(item => item.gameObject.name + (item.GetChild(1).GetComponent<Image>().enabled ? "*" : ""));
        string Text(GameObject label) => label.GetComponent<Text>().text;
        return $"shown: {shown} | best {Text(Data.maxScoreGameObject)} | score {Text(Data.curScoreGameObject)} | x{Text(Data.scoreRatioGameObject)}"
            + $" | time {Text(Data.nowTimeGameObject)} | row {string.Join(" ", row)}" + (GameOverWindow.activeInHierarchy ? $" | continue {(Continue.interactable ? "enabled" : "disabled")}" : "");
    }
}
