/*
 * Each ShowMoneyFeedback call takes the last label from the free list, or instantiates one under
 * this object when the list is empty, activates it and starts its show-and-hide animation. The
 * animation's completion callback hides the label and puts it back on the list, so the pool only
 * grows as far as the most labels animating at once.
 */
using System.Collections.Generic;
using DG.Tweening;
using Zaltanix.IdleMarket.Utils;
using UnityEngine;

namespace Zaltanix.IdleMarket.Market
{
    /// <summary>
    /// Shows the money the market earns as floating labels in the world, reusing the labels whose
    /// animation has ended.
    /// </summary>
    public class MarketVisualFeedbackSystem : MonoBehaviour
    {
        [SerializeField] private MoneyFeedback _moneyFeedbackPrefab;
        [SerializeField] private float _duration = 1f;

        private readonly List<MoneyFeedback> _free = new List<MoneyFeedback>();

        public void ShowMoneyFeedback(double amount, Vector3 worldPosition)
        {
            MoneyFeedback feedback = Take();
            feedback.ShowAndHide(amount, worldPosition, _duration).OnComplete(() => Release(feedback));
        }

        private MoneyFeedback Take()
        {
            MoneyFeedback feedback;
            if (_free.Count > 0)
            {
                feedback = _free[_free.Count - 1];
                _free.RemoveAt(_free.Count - 1);
            }
            else
            {
                feedback = Instantiate(_moneyFeedbackPrefab, transform);
            }

            feedback.gameObject.SetActive(true);
            return feedback;
        }

        private void Release(MoneyFeedback feedback)
        {
            // A label destroyed before its animation ended compares equal to null in Unity and is
            // dropped instead of pooled.
            if (feedback == null) return;

            feedback.gameObject.SetActive(false);
            _free.Add(feedback);
        }
    }
}
