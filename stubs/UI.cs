// A plain stand-in for Unity's UI (UnityEngine.UI) and UnityEngine.Events, not the real ones:
// only what the game's scripts use.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
