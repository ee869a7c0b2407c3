// Stand-in for the Unity engine's UI (not Unity's code): graphics that are only switched on and off.
namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public bool enabled = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic { }

    public class RawImage : Graphic { }

    public class Text : Graphic
    {
        public string text = "";
    }
}
