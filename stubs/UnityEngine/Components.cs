// Stand-in for Unity's built-in components and assets that the scripts use: they hold the state
// the scripts set; nothing is drawn or played.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        /// <summary>The state last played.</summary>
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public class TrailRenderer : Component
    {
        public float time = 5;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool isPlaying;
        public void Play() { isPlaying = clip != null; }
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text;
    }
}
