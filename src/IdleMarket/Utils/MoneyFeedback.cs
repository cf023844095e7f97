/*
 * Builds DOTween sequences that animate one floating world-space money label: show, hold, hide, or
 * show-and-hide in one go. Each call returns a new sequence tagged "Gameplay", so callers can
 * chain them or kill the group by id. All of them drive the same label, so overlapping sequences
 * compete for its position and alpha.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.IdleMarket.Utils
{
    public class MoneyFeedback : MonoBehaviour
    {
        [SerializeField]
        private TextMeshPro _label;

        [SerializeField]
        private Vector3 _offset;

        /// <summary>
        /// Text, position and rotation are set in a callback, so they apply when the sequence
        /// reaches that step rather than when Show is called. The label's forward axis is turned
        /// along the line from the camera to the label.
        /// </summary>
        public Sequence Show(double amount, Vector3 point, float duration = 0.2f)
        {
            Sequence _sequence = DOTween.Sequence();
            _sequence.SetId("Gameplay");
            _sequence.AppendCallback(() => {
                _label.text = amount.ToShortUnitWithUnits();
                _label.transform.position = point + _offset;
                Camera cam = Camera.main;
                Vector3 directionToFaceCamera = (_label.transform.position - cam.transform.position).normalized;
                _label.transform.rotation = Quaternion.LookRotation(directionToFaceCamera);
            });
            // DOMoveY targets an absolute world Y of 3, so the distance risen depends on where
            // point plus _offset placed the label. The fade is inserted at time 0, so it runs
            // alongside the move.
            _sequence.Append(_label.transform.DOMoveY(3f, duration).SetEase(Ease.OutBack));
            _sequence.Insert(0f, _label.DOFade(1f, duration));

            return _sequence;
        }

        public Sequence Stay(float duration = 0.2f)
        {
            Sequence _sequence = DOTween.Sequence();
            _sequence.SetId("Gameplay");
            _sequence.Append(_label.transform.DOMoveY(3f, duration).SetEase(Ease.Linear));

            return _sequence;
        }

        public Sequence Hide(float duration = 0.2f)
        {
            Sequence _sequence = DOTween.Sequence();
            _sequence.SetId("Gameplay");
            _sequence.Append(_label.transform.DOMoveY(3f, duration));
            _sequence.Insert(0f, _label.DOFade(0f, duration));

            return _sequence;
        }

        /// <summary>
        /// With the default duration of 1, the label rises over 0 to 1 s, fades in over 0 to 0.5 s,
        /// and fades out over 0.5 to 0.7 s. It is therefore invisible for the last 0.3 s of the
        /// move.
        /// </summary>
        public Sequence ShowAndHide(double amount, Vector3 point, float duration = 1f)
        {
            Sequence _sequence = DOTween.Sequence();
            _sequence.SetId("Gameplay");
            _sequence.AppendCallback(() => {
                _label.text               = amount.ToShortUnitWithUnits();
                _label.transform.position = point + _offset;
                Camera cam                = Camera.main;
                if(cam != null)
                {
                    Vector3 directionToFaceCamera = (_label.transform.position - cam.transform.position).normalized;
                    _label.transform.rotation      = Quaternion.LookRotation(directionToFaceCamera);
                }
            });
            _sequence.Append(_label.transform.DOMoveY(3f, duration));
            _sequence.Insert(0f, _label.DOFade(1f, duration * 0.5f));
            _sequence.Insert(duration * 0.5f, _label.DOFade(0f, duration * 0.2f));

            return _sequence;
        }
    }
}
