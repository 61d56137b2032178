/*
 * Pins the object's world position and rotation, each by its own flag, to values captured earlier,
 * writing them back in LateUpdate after animation has been applied so the frame's movement is
 * undone.
 */
using UnityEngine;

namespace Talmenix.Uno
{
    /// <summary>
    /// Animation transform lock - non parent dependent
    /// </summary>
    public class AnimationLock : MonoBehaviour {

        [SerializeField] private bool _lockPosition;


        [SerializeField] private bool _lockRotation;
        private Quaternion _rotation;
        private Vector3 _position;

        public bool LockPosition {
            get {
                return _lockPosition;
            }
            set {
                // Switching a lock from off to on captures the current pose; setting it on again
                // while on keeps the first value.
                if (value && !_lockPosition) {
                    _position = transform.position;
                }
                _lockPosition = value;
            }
        }


        public bool LockRotation {
            get {
                return _lockRotation;
            }
            set {
                if ( value && !LockRotation) {
                    _rotation = transform.rotation;
                }
                _lockRotation = value;

            }
        }

        // Use this for initialization
        void Start () {
            // Capturing both at Start lets a lock ticked in the Inspector hold the starting pose.
            _rotation = transform.rotation;
            _position = transform.position;
        }

        void LateUpdate () {
            if (_lockRotation) {
                transform.rotation = _rotation;
            }
            if (_lockPosition) {
                transform.position = _position;
            }
        }
    }
}
