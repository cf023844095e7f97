/*
 * A base Unity popup that fades its CanvasGroup in and out with DOTween sequences tagged "UI", and
 * wires up a close button and an optional once-per-second refresh from the message bus. Initialize
 * caches the CanvasGroup, runs the subclass hook and subscribes, while Dispose unsubscribes and
 * runs its own hook. Each public step calls a protected virtual hook that subclasses override.
 */
using System;
using zaltanix.coreserver.controllers;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.Messaging;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
	[RequireComponent(typeof(CanvasGroup))]
	public class MarketPopup : MonoBehaviour, IDisposable
	{
		[SerializeField]
		private bool _refreshEachSecond;
		[SerializeField]
		protected MarketButton CloseButton;

		public bool CanBeClosedManually = true;

		[HideInInspector]
		public UnityEvent OnCloseButtonClicked;

		protected CanvasGroup CanvasGroup { get; private set; }
		[Inject]
		protected IMessageBus MessageBus { get; private set; }

		public bool IsInitialized { get; private set; }
		public bool IsSubscribedToEvents { get; private set; }

		/// <summary>
		/// Reads the CanvasGroup cached by Initialize, so it depends on Initialize having run.
		/// </summary>
		public bool IsVisible => gameObject.activeSelf && CanvasGroup.alpha > 0;

		public void Initialize()
		{
			// Re-initializing disposes first, so listeners and bus subscriptions are not added
			// twice.
			if (IsInitialized)
				Dispose();
			
			CanvasGroup = GetComponent<CanvasGroup>();
			
			InitializeInternal();
			SubscribeToEvents();

			IsInitialized = true;
		}

		/// <summary>
		/// Forces initialization when needed, because the fade needs the cached CanvasGroup.
		/// </summary>
		public Sequence Show(float duration = 0.2f)
		{
			if (!IsInitialized)
			{
				Debug.LogWarning($"Popup {this} has not been initialized before showing it. Forcing initialization now.");
				Initialize();
			}
			
			Sequence sequence = DOTween.Sequence().SetId("UI");

			// Input is blocked while the subclass animation plays, and re-enabled only when it
			// finishes.
			sequence.AppendCallback(() => CanvasGroup.blocksRaycasts = false);
			sequence.Append(ShowInternal(duration));
			sequence.AppendCallback(() => CanvasGroup.blocksRaycasts = true);

			return sequence;
		}

		public Sequence Hide(float duration = 0.2f)
		{
			Sequence sequence = DOTween.Sequence().SetId("UI");
			
			sequence.AppendCallback(() => CanvasGroup.blocksRaycasts = false);
			sequence.Append(HideInternal(duration));
			sequence.AppendCallback(() => CanvasGroup.blocksRaycasts = true);

			return sequence;
		}

		public void SubscribeToEvents()
		{
			// Unsubscribing before resubscribing keeps repeated calls from stacking handlers.
			if (IsSubscribedToEvents)
				UnSubscribeToEvents();
			
			if (_refreshEachSecond)
				MessageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
			
			// UnSubscribeToEvents checks these same flags, so _refreshEachSecond and
			// CanBeClosedManually must not change while subscribed, or the matching removal is
			// skipped.
			if (CloseButton != null && CanBeClosedManually)
				CloseButton.onClick.AddListener(OnCloseButtonClickedEvent);

			SubscribeToEventsInternal();
			
			IsSubscribedToEvents = true;
		}

		public void UnSubscribeToEvents()
		{
			if (!IsSubscribedToEvents)
				return;
			
			if (_refreshEachSecond)
				MessageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
			
			if (CloseButton != null && CanBeClosedManually)
				CloseButton.onClick.RemoveListener(OnCloseButtonClickedEvent);
			
			UnSubscribeToEventsInternal();
			
			IsSubscribedToEvents = false;
		}

		public void Dispose()
		{
			// Skips an uninitialized popup, so calling it twice runs DisposeInternal only once.
			if (!IsInitialized)
				return;
			
			UnSubscribeToEvents();
			DisposeInternal();
			
			IsInitialized = false;
		}

		/// <summary>
		/// Goes through the same path as a button click, so it works even without a CloseButton.
		/// </summary>
		public void Close()
		{
			OnCloseButtonClickedEvent();
		}

		private void OnSecondElapsedEvent(IMessageBusEvent eventData)
		{
			RefreshInternal();
		}
		
		private void OnCloseButtonClickedEvent()
		{
			OnCloseButtonClickedInternal();
			OnCloseButtonClicked.Invoke();
		}

		protected virtual void InitializeInternal()
		{
		}
			
		/// <summary>
		/// The default fades alpha to 1, and Show wraps whatever sequence an override returns
		/// between its raycast toggles.
		/// </summary>
		protected virtual Sequence ShowInternal(float duration = 0.2f)
		{
			Sequence sequence = DOTween.Sequence().SetId("UI");
			sequence.Append(CanvasGroup.DOFade(1, duration));
			
			return sequence;
		}

		protected virtual Sequence HideInternal(float duration = 0.2f)
		{
			Sequence sequence = DOTween.Sequence().SetId("UI");
			sequence.Append(CanvasGroup.DOFade(0, duration));
			
			return sequence;
		}

		protected virtual void SubscribeToEventsInternal()
		{
		}
		
		protected virtual void UnSubscribeToEventsInternal()
		{
		}
		
		protected virtual void DisposeInternal()
		{
		}

		protected virtual void OnCloseButtonClickedInternal()
		{
		}

		protected virtual void RefreshInternal()
		{
		}
	}
}
