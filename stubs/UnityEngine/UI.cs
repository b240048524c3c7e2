// Stand-in for the Unity engine's UI components (not the engine itself): the state that the game's
// scripts set on them.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Behaviour
    {
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
