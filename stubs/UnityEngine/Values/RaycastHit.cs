// Stand-in for Unity's RaycastHit (no Unity on this machine): what Physics.Raycast found.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider _collider;
        internal Vector3 _point;
        internal float _distance;

        /// <summary>The collider hit; null when nothing was hit.</summary>
        public Collider collider
        {
            get { return _collider; }
        }

        /// <summary>The world point where the ray entered the collider.</summary>
        public Vector3 point
        {
            get { return _point; }
        }

        /// <summary>Distance from the ray's origin to the point.</summary>
        public float distance
        {
            get { return _distance; }
        }

        /// <summary>The hit collider's transform; null when nothing was hit.</summary>
        public Transform transform
        {
            get { return _collider != null ? _collider.transform : null; }
        }
    }
}
