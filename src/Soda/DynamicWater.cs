using UnityEngine;

namespace Soda
{
    /// <summary>
    /// A water surface that a finger can push. Each splash moves the surface along its up axis by
    /// the splash force, scaled by how far the finger swept within the splash radius; the surface
    /// then settles back to its rest height.
    /// </summary>
    public class DynamicWater : MonoBehaviour
    {
        /// <summary>
        /// Rate, per second, at which the disturbance dies away (exponentially).
        /// </summary>
        private const float DAMPING = 4f;
        /// <summary>
        /// Furthest the surface can move from its rest height, in local units.
        /// </summary>
        private const float MAX_OFFSET = 0.05f;

        private Vector3 _restLocalPosition;
        private float _offset;

        /// <summary>
        /// The rest height is taken on the first frame, after the scene has placed the surface.
        /// </summary>
        private void Start()
        {
            _restLocalPosition = transform.localPosition;
        }

        private void Update()
        {
            // The disturbance fades exponentially, so the surface settles whatever the frame rate.
            _offset *= Mathf.Exp(-DAMPING * Time.deltaTime);
            transform.localPosition = _restLocalPosition + Vector3.up * _offset;
        }

        /// <summary>
        /// Disturbs the surface where the finger swept from start to end. A finger that did not
        /// move makes no splash; a sweep as long as the radius or longer gives the full force. A
        /// negative force pushes the surface down.
        /// </summary>
        public void CreateSplash(Vector3 start, Vector3 end, float radius, float force)
        {
            float sweep = Mathf.Min(1f, Vector3.Distance(start, end) / radius);
            _offset = Mathf.Clamp(_offset + force * sweep, -MAX_OFFSET, MAX_OFFSET);
        }
    }
}
