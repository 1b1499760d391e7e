// Stands in for UnityEngine.UI's ScrollRect, Mask and GraphicRaycaster. The scroll position is read from and
// written to the content's place in the viewport, as the engine does; no dragging or inertia.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content, viewport;

        RectTransform View => viewport != null ? viewport : (RectTransform)transform;

        // The content's horizontal extent in the viewport's space, and the viewport's own.
        void Span(out float contentMin, out float contentSize, out float viewMin, out float viewSize)
        {
            Rect c = content.rect, v = View.rect;
            float a = View.InverseTransformPoint(content.TransformPoint(c.min)).x, b = View.InverseTransformPoint(content.TransformPoint(c.max)).x;
            contentMin = Mathf.Min(a, b);
            contentSize = Mathf.Abs(b - a);
            viewMin = v.xMin;
            viewSize = v.width;
        }

        public float horizontalNormalizedPosition
        {
            get
            {
                if (content == null) return 0f;
                Span(out float cMin, out float cSize, out float vMin, out float vSize);
                float hidden = cSize - vSize;
                return hidden <= 0f ? (vMin > cMin ? 1f : 0f) : (vMin - cMin) / hidden;
            }
            set
            {
                if (content == null) return;
                Span(out float cMin, out float cSize, out float vMin, out float vSize);
                float shift = vMin - value * (cSize - vSize) - cMin;
                content.position += View.TransformPoint(new Vector3(shift, 0f)) - View.TransformPoint(Vector3.zero);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour { }

    public class GraphicRaycaster : UIBehaviour { }
}
