// Stand-in for Unity's UI package: the UI components hold their values.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
    }
    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
    }
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }
}
namespace UnityEngine.EventSystems { public class EventSystem : Behaviour { } }
namespace UnityEngine.Assertions { public static class Assert { public static void IsTrue(bool c) { } } }
