// Stand-in for Unity's UI (UnityEngine.UI): Text, Image and Outline keep what the scripts set; nothing is drawn.
namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
        public int fontSize = 14;
        public float lineSpacing = 1;
        public Color color = Color.white;
    }

    public class Image : Behaviour {
        public Sprite sprite;
        public Color color = Color.white;
        [System.NonSerialized] public bool NativeSize;
        public void SetNativeSize() { NativeSize = true; }
    }

    public class Outline : Behaviour {
        public Color effectColor;
    }
}
