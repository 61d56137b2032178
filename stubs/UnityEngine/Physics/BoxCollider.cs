// Stand-in for Unity's BoxCollider (no Unity on this machine): a box in the object's local space.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        private Vector3 _center = Vector3.zero;
        private Vector3 _size = Vector3.one;

        /// <summary>The box centre in local space.</summary>
        public Vector3 center
        {
            get { return _center; }
            set { _center = value; }
        }

        /// <summary>The box size in local space.</summary>
        public Vector3 size
        {
            get { return _size; }
            set { _size = value; }
        }

        /// <summary>The world box around the eight corners as the transform places them.</summary>
        public override Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 half = _size * 0.5f;
                Bounds b = new Bounds(t.TransformPoint(_center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                    b.Encapsulate(t.TransformPoint(_center + corner));
                }
                return b;
            }
        }
    }
}
