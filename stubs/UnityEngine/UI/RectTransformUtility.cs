// Stand-in for Unity's RectTransformUtility (no Unity on this machine): screen points to a
// RectTransform's local space. UI is a screen-space overlay here: with no camera a screen point is
// the world point (x, y) and its line runs along z; with a camera it is that camera's ray.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        /// <summary>
        /// Where the screen point's line meets the rect's plane, in the rect's local space; false
        /// when the line runs along the plane (or, with a camera, the plane is behind it).
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Ray ray = cam == null
                ? new Ray(new Vector3(screenPoint.x, screenPoint.y, 0f), Vector3.forward)
                : cam.ScreenPointToRay(screenPoint);
            Vector3 normal = rect.rotation * Vector3.forward;
            float along = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(along) < 1e-6f) return false;
            float distance = Vector3.Dot(rect.position - ray.origin, normal) / along;
            if (cam != null && distance < 0f) return false;
            localPoint = rect.InverseTransformPoint(ray.GetPoint(distance));
            return true;
        }
    }
}
