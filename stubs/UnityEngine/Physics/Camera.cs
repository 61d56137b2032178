// Stand-in for Unity's Camera (no Unity on this machine): a perspective camera at its transform
// (looking along its forward) that maps world points to screen pixels and back; nothing is drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float _fieldOfView = 60f;
        private float _aspect;
        private bool _aspectSet;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.gameObject.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        /// <summary>Vertical field of view in degrees.</summary>
        public float fieldOfView
        {
            get { return _fieldOfView; }
            set { _fieldOfView = value; }
        }

        /// <summary>Width over height: Screen.width / Screen.height unless set.</summary>
        public float aspect
        {
            get { return _aspectSet ? _aspect : (float)Screen.width / Screen.height; }
            set
            {
                _aspect = value;
                _aspectSet = true;
            }
        }

        /// <summary>Screen pixels (origin bottom left) of a world point; z is its depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeightAt(local.z);
            float sx = (local.x / (halfHeight * aspect) + 1f) * 0.5f * Screen.width;
            float sy = (local.y / halfHeight + 1f) * 0.5f * Screen.height;
            return new Vector3(sx, sy, local.z);
        }

        /// <summary>The world point under screen pixel (x, y) at depth z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfHeight = HalfHeightAt(position.z);
            float lx = (position.x / Screen.width * 2f - 1f) * halfHeight * aspect;
            float ly = (position.y / Screen.height * 2f - 1f) * halfHeight;
            return transform.position + transform.rotation * new Vector3(lx, ly, position.z);
        }

        /// <summary>The ray from the camera through screen pixel (x, y).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 through = ScreenToWorldPoint(new Vector3(position.x, position.y, 1f));
            return new Ray(transform.position, through - transform.position);
        }

        // Half the height of the view at the given depth.
        private float HalfHeightAt(float depth)
        {
            return Mathf.Tan(_fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;
        }
    }
}
