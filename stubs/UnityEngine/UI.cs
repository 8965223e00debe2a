// Stand-in for Unity's UI components (not Unity itself): plain holders of what the scripts set and
// read; the host's `show` prints them in place of a screen.
using System.Linq;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }

    public class InputField : Selectable
    {
        string value = "";

        /// <summary>What is typed shows in the field's text child, its textComponent in Unity.</summary>
        public string text
        {
            get { return value; }
            set
            {
                this.value = value;
                Text shown = transform.childCount == 0 ? null : transform.Cast<Transform>().Where(c => c.name == "Text").Select(c => c.gameObject.FindComponent<Text>()).FirstOrDefault();
                if (shown != null) shown.text = value;
            }
        }
    }
}

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name }; }
    }
}
