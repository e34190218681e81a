// Stand-in for the Unity engine (not Unity itself): texts, renderers, fonts, sound, text assets and
// the UI widgets, only the members that src/ and host/ call. Nothing is rendered or played here.
namespace UnityEngine {

    public class Material : Object { }

    public class Font : Object {
        public Material material;
    }

    public class TextAsset : Object {
        public string text { get; }

        public TextAsset(string text) {
            this.text = text;
        }
    }

    public class TextMesh : Component {
        public string text;
        public Font font;
        public Color color = Color.white;
    }

    public class Renderer : Component {
        public Material sharedMaterial;
    }

    /// <summary>There is no sound device: it only records whether it plays.</summary>
    public class AudioSource : Component {
        public bool isPlaying { get; private set; }

        public void Play() {
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
        }
    }

    namespace UI {
        public class Slider : Component {
            public float value;
        }

        public class Image : Component {
            public Color color;
        }

        public class Dropdown : Component {
            public int value;
        }
    }
}
