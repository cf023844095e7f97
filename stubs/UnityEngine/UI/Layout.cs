// Stand-in for UnityEngine.UI (Unity UI): ScrollRect, CanvasScaler and layout components as holders of their settings (no layout pass).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        /// <summary>
        /// Only stored; Unity's ScrollRect reads and moves the content position instead.
        /// </summary>
        public Vector2 normalizedPosition { get; set; } = new Vector2(0f, 1f);
        public float horizontalNormalizedPosition { get { return normalizedPosition.x; } set { normalizedPosition = new Vector2(value, normalizedPosition.y); } }
    }

    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] private float _matchWidthOrHeight;

        public float matchWidthOrHeight { get { return _matchWidthOrHeight; } set { _matchWidthOrHeight = value; } }
    }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private float _preferredHeight = -1f;

        public virtual float preferredHeight { get { return _preferredHeight; } set { _preferredHeight = value; } }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour { }
}
