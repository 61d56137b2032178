// Stand-in for Unity's ParticleSystem (no Unity on this machine): no particles are simulated; it
// plays for duration seconds after Play (or until Stop when it loops), on the frame loop's time.
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool _playing;
        private float _time;

        public bool loop { get; set; } = true;

        /// <summary>Seconds one cycle lasts.</summary>
        public float duration { get; set; } = 5f;

        public Color startColor { get; set; } = Color.white;

        public bool isPlaying
        {
            get { return _playing; }
        }

        public void Play()
        {
            Play(true);
        }

        /// <summary>Plays this system and, withChildren, the systems under it (active ones only, as the engine does).</summary>
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren))
            {
                p._playing = true;
                p._time = 0f;
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem p in Systems(withChildren)) p._playing = false;
        }

        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool withChildren)
        {
            return Systems(withChildren).Any(p => p._playing);
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            if (withChildren) return GetComponentsInChildren<ParticleSystem>();
            return gameObject.activeInHierarchy ? new[] { this } : new ParticleSystem[0];
        }

        /// <summary>Starts playing whenever its GameObject becomes active (play on awake, the engine's default).</summary>
        private void OnEnable()
        {
            Play(false);
        }

        private void OnDisable()
        {
            _playing = false;
        }

        private void Update()
        {
            if (!_playing) return;
            _time += Time.deltaTime;
            if (!loop && _time >= duration) _playing = false;
        }
    }
}
