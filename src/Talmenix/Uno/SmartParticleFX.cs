using UnityEngine;

namespace Talmenix.Uno
{
    public class SmartParticleFx : MonoBehaviour
    {
        public bool AutoHide;
        private bool _isHiding;
        private ParticleSystem _par;

        void Awake()
        {
            _par = GetComponent<ParticleSystem>();
        }

        public void Play()
        {
            this.gameObject.SetActive(true);
            // Play, Stop and IsAlive all pass true so child systems are included.
            _par.Play(true);
        }

        public void Hide()
        {
            // When nothing is playing, Hide does nothing and no deactivation is queued.
            if (_par.isPlaying)
            {
                _par.Stop(true);
                _isHiding = true;
            }
        }

        void Update()
        {
            // AutoHide deactivates once all particles die even without a Hide call.
            if (_isHiding || AutoHide)
                if (!_par.IsAlive(true))
                {
                    _isHiding = false;
                    this.gameObject.SetActive(false);
                }
        }


    }

}
