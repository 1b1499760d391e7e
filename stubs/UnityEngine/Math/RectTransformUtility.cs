// Stands in for the engine's RectTransformUtility. Screen points map as on a screen-space overlay canvas:
// one screen pixel is one world unit, looking down +z, whatever camera is passed.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Vector3 n = rect.rotation * Vector3.back, p = rect.position;
            worldPoint = Vector3.zero;
            if (Mathf.Abs(n.z) < 1e-6f) return false;
            float z = p.z - (n.x * (screenPoint.x - p.x) + n.y * (screenPoint.y - p.y)) / n.z;
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, z);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 w)) return false;
            localPoint = rect.InverseTransformPoint(w);
            return true;
        }
    }
}
