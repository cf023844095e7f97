/*
 * Animates one pagination dot by scaling its indicator image: to 1 with an overshooting OutBack
 * ease when active, to 0 when inactive. Each call builds and returns a new sequence tagged "UI",
 * so callers can chain it or wait on it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.UI.Pagination
{
    public class PaginationIndicatorNode : MonoBehaviour
    {
        [SerializeField] private Image _activeIndicator = null;

        public Sequence AsActive(float duration = 0.4f)
        {
            var sequence = DOTween.Sequence();
            sequence.SetId("UI");
            sequence.Append(_activeIndicator.transform.DOScale(1, duration).SetEase(Ease.OutBack));

            return sequence;
        }

        /// <summary>
        /// A duration of 0, as used by PaginationIndicator.Initialize, hides the dot at once.
        /// </summary>
        public Sequence AsInactive(float duration = 0.4f)
        {
            var sequence = DOTween.Sequence();
            sequence.SetId("UI");
            sequence.Append(_activeIndicator.transform.DOScale(0, duration));

            return sequence;
        }
    }
}
