/*
 * Shows a short toast with a text and an icon that slides in, stays two seconds and slides out.
 * Each ShowInfo call stops any pending hide timer and running hide tween before replaying the show
 * tween, so repeated messages restart the two-second wait. When the object is still inactive in
 * the hierarchy after activation, no coroutine can be started, so it goes straight to hiding. The
 * hide tween deactivates the object when it finishes.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.UI.Widgets
{
    public class QuestInfoWidget : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
        public TextMeshProUGUI label;
        public Image icon;

        /// <summary>
        /// Time that we are going to wait before hiden the panel.
        /// This coroutine restarts its time each time that ShowInfo() gets called.
        /// </summary>
        private Coroutine _waitAndHideCoroutine;
        /// <summary>
        /// Kept so a new ShowInfo can kill a hide that is still animating before its completion
        /// deactivates the object.
        /// </summary>
        private Sequence _hideSequence;

        private const float DURATION = 0.2f;
        public RectTransform rectTransform;

        private const float POSITION_Y = -220f;
        private const float OFFSET_Y = 108f;

        public void ShowInfo(string text, Sprite sprite)
        {
            label.text = text;
            icon.sprite = sprite;

            if (_waitAndHideCoroutine != null)
            {
                StopCoroutine(_waitAndHideCoroutine);
                _waitAndHideCoroutine = null;
            }

            if (_hideSequence != null)
            {
                _hideSequence.Kill();
                _hideSequence = null;
            }

            Show();

            if (gameObject.activeInHierarchy)
            {
                _waitAndHideCoroutine = StartCoroutine(WaitAndHide());
            }
            else
            {
                Hide();
            }
        }

        IEnumerator WaitAndHide()
        {
            yield return new WaitForSeconds(2f);
            Hide();
        }

        private void Show()
        {
            gameObject.SetActive(true);

            // Snaps to y 0 with an out-of-range alpha, waits 0.05 s, then moves to POSITION_Y and
            // fades to 1, each over DURATION, one after the other.
            DOTween.Sequence()
                .SetId("UI")
                .Append(DOTweenModuleUI.DOAnchorPosY(rectTransform, 0, 0))
                .Append(DOTweenModuleUI.DOFade(canvasGroup, -328f, 0f))
                .AppendInterval(0.05f)
                .Append(DOTweenModuleUI.DOAnchorPosY(rectTransform, POSITION_Y, DURATION))
                .Append(DOTweenModuleUI.DOFade(canvasGroup, 1f, DURATION))
                .SetEase(Ease.OutExpo);
        }

        public void Hide()
        {
            // Starts from the shown pose, moves to -112 and fades out, then HideInmediatly
            // deactivates the object.
            _hideSequence = DOTween.Sequence()
                .SetId("UI")
                .Append(DOTweenModuleUI.DOAnchorPosY(rectTransform, POSITION_Y, 0))
                .Append(DOTweenModuleUI.DOFade(canvasGroup, 1f, 0f))
                .AppendInterval(0.05f)
                .Append(DOTweenModuleUI.DOAnchorPosY(rectTransform, -112f, DURATION))
                .Append(DOTweenModuleUI.DOFade(canvasGroup, 0f, DURATION))
                .SetEase(Ease.OutExpo)
                .OnComplete(HideInmediatly);
        }

        public void HideInmediatly()
        {
            gameObject.SetActive(false);
        }
    }
}
