// Stand-in for the Unity engine: audio sources and clips; they hold their values and play no sound.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public float spatialBlend { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = clip != null; }
    }
}
