// Stand-in for Unity's UI package: the UI components hold their values.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }
}
