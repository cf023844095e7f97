/*
 * Places an animated pointer on a UI canvas next to a target, turned diagonally toward it. Callers
 * target either a canvas position directly or a GameObject, whose world position is converted to
 * canvas coordinates centered on the canvas middle. Initialize must run first, since it caches the
 * RectTransforms the placement code reads. Visibility lives in the Animator's IsVisible bool, and
 * a pointer that is already shown is hidden and moved again after half a second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.Tutorial
{
    public class TutorialPointer : MonoBehaviour
    {
        #region Parameters

        [SerializeField]
        private Animator _pointer;
        [SerializeField]
        private Camera _uiCamera;
        [SerializeField]
        private Canvas _canvas;
        [SerializeField]
        private Image _icon;
        private RectTransform _canvasRect;
        private RectTransform _rect;
        private CanvasScaler _canvasScaler;

        #endregion Parameters

        #region Methods

        public void Initialize()
        {
            _canvasRect = _canvas.GetComponent<RectTransform>();
            _canvasScaler = _canvas.GetComponent<CanvasScaler>();
            _rect = _pointer.GetComponent<RectTransform>();
        }

        #endregion Methods
        #region Methods

        /// <summary>
        /// Picks the quadrant of position relative to the canvas center, offsets the pointer by
        /// half the icon's size, and rotates it diagonally. For example, a point at (270, -480) is
        /// bottom-right, so the offset is (-w/2, +h/2) and the rotation is 135 degrees.
        /// </summary>
        public void ShowPointerAt(Vector2 position)
        {
            // Builds a sequence that hides the pointer, waits 0.5 s and then calls this method
            // again, by which time the Animator bool is false, so the call falls through to
            // placement.
            if (_pointer.GetBool("IsVisible"))
            {
                var sequence = DOTween.Sequence();
                sequence.SetId("UI");
                sequence.AppendCallback(Hide);
                sequence.AppendInterval(.5f);
                sequence.AppendCallback(() =>
                {
                    ShowPointerAt(position);
                });
                return;
            }
            var defaultOffset = Vector2.zero;
            float rotation = 0;
            var rectIcon = _icon.GetComponent<RectTransform>();
            var width = rectIcon.rect.width;
            var height = rectIcon.rect.height;

            if (IsOnBottom(position))
            {
                if (IsOnLeft(position))
                {
                    defaultOffset = new Vector2(width * .5f, height * .5f);
                    rotation = 45f;
                }
                else
                {
                    defaultOffset = new Vector2(-width * .5f, height * .5f);
                    rotation = 135f;
                }
            }
            else
            {
                if (IsOnLeft(position))
                {
                    defaultOffset = new Vector2(width * .5f, -height * .5f);
                    rotation = -45f;
                }
                else
                {
                    defaultOffset = new Vector2(-width * .5f, -height * .5f);
                    rotation = -135f;
                }
            }
            _rect.anchoredPosition = position + defaultOffset;
            _pointer.transform.rotation = Quaternion.Euler(0, 0, rotation);
            _pointer.SetBool("IsVisible", true);

        }

        public void ShowPointerOver(GameObject element)
        {
            ShowPointerOver(element, Vector2.zero);
        }
        public void ShowPointerOver(GameObject element, Vector2 offset)
        {
            var position = ConvertWorldToCanvasPoint(element.transform.position);
            var rect = element.GetComponent<RectTransform>();
            // Moves from the element's pivot to its rect center. For example, a width of 200 with
            // pivot x 0 adds 100, while pivot 0.5 adds 0.
            var pivotOffset = new Vector2(rect.rect.width * .5f - rect.pivot.x * rect.rect.width, rect.rect.height * .5f - rect.pivot.y * rect.rect.height);
            ShowPointerAt(position + pivotOffset + offset);
        }

        public void Hide()
        {
            _pointer.SetBool("IsVisible", false);
        }

        /// <summary>
        /// Only values strictly above zero count as top, so a y of exactly 0 is treated as bottom.
        /// IsOnRight likewise makes an x of 0 count as left.
        /// </summary>
        private bool IsOnTop(Vector2 position)
        {
            if (position.y > 0)
            {
                return true;
            }
            return false;
        }

        private bool IsOnBottom(Vector2 position)
        {
            return !IsOnTop(position);
        }

        private bool IsOnRight(Vector2 position)
        {
            if (position.x > 0)
            {
                return true;
            }
            return false;
        }

        private bool IsOnLeft(Vector2 position)
        {
            return !IsOnRight(position);
        }


        /// <summary>
        /// Falls back to Camera.main when no UI camera is set. Viewport coordinates are scaled by
        /// the canvas sizeDelta and then the half size is subtracted, so viewport (0.75, 0.25) on a
        /// 1080x1920 canvas gives (810, 480) minus (540, 960), which is (270, -480).
        /// </summary>
        private Vector2 ConvertWorldToCanvasPoint(Vector3 worldPoint)
        {
            var uiCamera = _uiCamera != null ? _uiCamera : Camera.main;
            //Vector position (percentage from 0 to 1) considering camera size.
            //For example (0,0) is lower left, middle is (0.5,0.5)
            Vector2 normalizedWorldPoint = uiCamera.WorldToViewportPoint(worldPoint); 
            Vector2 canvasCenter = new Vector2(_canvasRect.sizeDelta.x * 0.5f, _canvasRect.sizeDelta.y * 0.5f); //ignore canvas scaler

            //Calculate the actual position we will put our object, we subtract the offset (canvasCenter) so (0,0) will be the canvas center
            float posX = (normalizedWorldPoint.x * this._canvasRect.sizeDelta.x);
            float posY = (normalizedWorldPoint.y * this._canvasRect.sizeDelta.y);
            return new Vector2(posX, posY) - canvasCenter;
        }

        #endregion Methods

    }//class
}//namespace
