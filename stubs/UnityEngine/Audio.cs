// Stand-in for Unity's UnityEngine.AudioClip and AudioSource (engine not available here): no sound is
// made; a source only knows whether it would be playing, by the clip's length and unscaled time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// Seconds.
        public float length { get; private set; }

        private AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? lengthSamples / (float)frequency : 0f };
    }

    /// isPlaying from Play until Stop, or until the clip's length has passed (unscaled time) when it
    /// does not loop; never while the component is disabled or its object inactive.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        private bool playing;
        private float startTime;

        public bool isPlaying => enabled && gameObject.activeInHierarchy && playing && clip != null
                                 && (loop || Time.unscaledTime - startTime < clip.length);

        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            playing = true;
            startTime = Time.unscaledTime;
        }

        public void Stop() { playing = false; }
    }
}
