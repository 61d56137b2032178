using UnityEngine;

namespace Talmenix.Uno
{
    public class Reminder : MonoBehaviour
    {
        public GameObject targetObj;

        public float ActivateDelay;
        public float InitDelay;

        private float _currentTime;
        private bool _started = false;

        void Awake() {
            // targetObj must be assigned before Awake or this throws.
            targetObj.SetActive(false);
        }

        public void StartReminder() {
            _started = true;
            // The small offset keeps the countdown above zero when InitDelay is 0, so Update still
            // reaches the show step.
            _currentTime = InitDelay + 0.001f;
        }

        public void StopReminder() {
            _started = false;
            targetObj.SetActive(false);
        }
        public void Suppress() {

            targetObj.SetActive(false);
            // Hides the hint and restarts the wait from ActivateDelay without changing _started;
            // the same small offset as StartReminder keeps a zero delay counting down.
            _currentTime = ActivateDelay + 0.001f;
        }

        void Update() {

            if (!_started) return;

            if (_currentTime > 0)
            {
                _currentTime -= Time.deltaTime;
                if (_currentTime <= 0)
                {
                    targetObj.SetActive(true);
                }
            }
        }


    }
}
