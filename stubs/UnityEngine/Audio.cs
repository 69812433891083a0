// Stand-in for Unity's UnityEngine.AudioClip and AudioSource (engine not available here): no sound is
// made; a source only knows whether it would be playing, by the clip's length and unscaled time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        /// Seconds.
        public float length => frequency > 0 ? samples / (float)frequency : 0f;

        private AudioClip() { }

        /// A clip of lengthSamples samples per channel at frequency Hz (e.g. 44100 * 2 for two
        /// seconds at 44100 Hz).
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    /// Plays a clip: isPlaying from Play until Stop, or until the clip's length has passed (unscaled
    /// time) when it does not loop; never while the component is disabled or its object inactive.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float pitch = 1f;
        private float _volume = 1f;
        private bool playing;
        private float startTime, oneShotEnd = float.NegativeInfinity;

        /// 0..1 (set values are clamped).
        public float volume { get => _volume; set => _volume = Mathf.Clamp01(value); }

        public bool isPlaying
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return false;
                float now = Time.unscaledTime;
                bool main = playing && clip != null && (loop || now - startTime < clip.length);
                return main || now < oneShotEnd;
            }
        }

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

        /// Plays the clip once on top of whatever plays.
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
        {
            if (oneShot == null || !enabled || !gameObject.activeInHierarchy) return;
            oneShotEnd = Mathf.Max(oneShotEnd, Time.unscaledTime + oneShot.length);
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = float.NegativeInfinity;
        }
    }
}
