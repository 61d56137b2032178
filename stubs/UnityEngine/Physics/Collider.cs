// Stand-in for Unity's Collider (no Unity on this machine): a shape that Physics raycasts can hit.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        private bool _enabled = true;

        /// <summary>A disabled collider is not hit by raycasts.</summary>
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        /// <summary>The world-space axis-aligned box around the collider.</summary>
        public abstract Bounds bounds { get; }
    }
}
