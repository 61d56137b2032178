// Stand-in for Unity's AudioSource and AudioClip (no Unity on this machine): no sound is made; a
// source plays its clip for the clip's length (in real time, as audio ignores timeScale).
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool _playing;
        private float _time;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return _playing; }
        }

        /// <summary>Without a clip, or while disabled, nothing plays.</summary>
        public void Play()
        {
            _playing = clip != null && isActiveAndEnabled;
            _time = 0f;
        }

        public void Stop()
        {
            _playing = false;
        }

        private void OnDisable()
        {
            _playing = false;
        }

        private void Update()
        {
            if (!_playing) return;
            _time += Time.unscaledDeltaTime;
            if (clip == null || _time < clip.length) return;
            if (loop && clip.length > 0f) _time -= clip.length;
            else _playing = false;
        }
    }

    public sealed class AudioClip : Object
    {
        private int _samples;
        private int _frequency;

        private AudioClip()
        {
        }

        /// <summary>Seconds: samples over frequency.</summary>
        public float length
        {
            get { return _frequency > 0 ? (float)_samples / _frequency : 0f; }
        }

        /// <summary>An empty clip of lengthSamples samples per channel at frequency Hz (how the host makes one).</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, _samples = lengthSamples, _frequency = frequency };
        }
    }
}
