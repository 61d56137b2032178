/*
 * Plays a particle effect and deactivates its GameObject once the system and its children have no
 * live particles. Hide stops emission and waits for the rest to die; with AutoHide set, Update
 * hides the object whenever the system stops being alive, even without Hide.
 */
using UnityEngine;

namespace Talmenix.Uno
{
    public class SmartParticleFx : MonoBehaviour
    {
        public bool AutoHide;
        private bool _isHiding;
        private ParticleSystem _particleSystem;

        void Awake()
        {
            _particleSystem = GetComponent<ParticleSystem>();
        }

        public void Play()
        {
            this.gameObject.SetActive(true);
            _particleSystem.Play(true);
        }

        public void Hide()
        {
            if (_particleSystem.isPlaying)
            {
                _particleSystem.Stop(true);
                _isHiding = true;
            }
        }

        void Update()
        {
            if (_isHiding || AutoHide)
                if (!_particleSystem.IsAlive(true))
                {
                    _isHiding = false;
                    this.gameObject.SetActive(false);
                }
        }


    }

}
