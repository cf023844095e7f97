/*
 * Moves a pointer to a world position and toggles its animator's IsVisible flag inside a DOTween
 * sequence. onFinished is called one second later. The sequences carry the id UI, so killing that
 * id or all tweens cancels the pending callback.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Zaltanix.IdleMarket.Tutorial
{
	public class TutorialWorldPointer : MonoBehaviour
	{
		[SerializeField] private Animator _animator;

		public void Show(Vector3 worldPoint, Action onFinished = null)
		{
			Sequence s = DOTween.Sequence();
			s.SetId("UI");

			s.AppendCallback(() => {
				transform.position = worldPoint;
				_animator.SetBool("IsVisible", true);
			});
			s.AppendInterval(1);
			s.AppendCallback(() => {onFinished?.Invoke();});
		}

		public void Hide(Action onFinished = null)
		{
			Sequence s = DOTween.Sequence();
			s.SetId("UI");

			s.AppendCallback(() => {
				_animator.SetBool("IsVisible", false);
			});
			s.AppendInterval(1);
			s.AppendCallback(() => {onFinished?.Invoke();});
		}
	}
}
