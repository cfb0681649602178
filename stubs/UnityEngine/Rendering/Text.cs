// Stand-in for the Unity engine: fonts and the older text components (GUIText, TextMesh), which keep their text and settings.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum TextAlignment { Left, Center, Right }

    public class Font : Object
    {
        public Material material { get; set; }
    }

    public class GUILayer : Behaviour
    {
    }

    public class GUIText : Behaviour
    {
        Material ownMaterial;

        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public TextAlignment alignment { get; set; }
        public TextAnchor anchor { get; set; }

        public Material material
        {
            get { return ownMaterial ?? (ownMaterial = new Material((Shader)null)); }
            set { ownMaterial = value; }
        }

        // Measured as if each character were six tenths of the font size wide and each line one font size high.
        public Rect GetScreenRect()
        {
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
            float size = fontSize > 0 ? fontSize : 16;
            return new Rect(0, 0, longest * size * 0.6f, lines.Length * size);
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public TextAlignment alignment { get; set; }
        public TextAnchor anchor { get; set; }
    }
}
