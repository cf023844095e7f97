using System;
using zaltanix.coreserver.controllers;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.Messaging;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI
{
	/// <summary>
	/// A full screen of the market opened by UISystem, which keeps one current menu at a time.
	/// The menu listens to its buttons only while it has the focus, and while focused Refresh runs
	/// every second of server time. The close button asks UISystem to hide the current menu.
	/// </summary>
	[RequireComponent(typeof(CanvasGroup))]
	public class MarketMenu : MonoBehaviour, IDisposable
	{
		[SerializeField]
		protected MarketButton CloseButton;

		[Inject]
		protected UISystem UiSystem { get; private set; }
		[Inject]
		protected IMessageBus MessageBus { get; private set; }

		protected CanvasGroup CanvasGroup { get; private set; }

		private Sequence _visibilitySequence;

		public bool IsInitialized { get; private set; }
		public bool IsSubscribedToEvents { get; private set; }
		public bool HasFocus { get; private set; }

		public void Initialize()
		{
			// Re-initializing (after an evolution the whole UI is initialized again) disposes
			// first, so handlers are never registered twice.
			if (IsInitialized)
				Dispose();

			CanvasGroup = GetComponent<CanvasGroup>();
			InitializeInternal();

			IsInitialized = true;
		}

		/// <summary>
		/// Activates the menu and plays its show animation; clicks are ignored until it ends.
		/// </summary>
		public Sequence ShowAnimated(float duration = 0.2f)
		{
			if (!IsInitialized)
				Initialize();

			// A hide still running would deactivate the menu at its end.
			_visibilitySequence?.Kill(false);

			// Active at once, so the menu is on screen (and its texts readable) from this call.
			gameObject.SetActive(true);
			CanvasGroup.blocksRaycasts = false;

			Sequence sequence = DOTween.Sequence().SetId("UI");
			sequence.Append(ShowAnimatedInternal(duration));
			sequence.AppendCallback(() => CanvasGroup.blocksRaycasts = true);

			_visibilitySequence = sequence;
			return sequence;
		}

		/// <summary>
		/// Plays the hide animation and deactivates the menu at its end.
		/// </summary>
		public Sequence HideAnimated(float duration = 0.2f)
		{
			_visibilitySequence?.Kill(false);

			Sequence sequence = DOTween.Sequence().SetId("UI");
			sequence.AppendCallback(() => CanvasGroup.blocksRaycasts = false);
			sequence.Append(HideAnimatedInternal(duration));
			sequence.AppendCallback(() =>
			{
				CanvasGroup.blocksRaycasts = true;
				gameObject.SetActive(false);
			});

			_visibilitySequence = sequence;
			return sequence;
		}

		/// <summary>
		/// Called by UISystem once the menu is the current one. Subclasses refresh their data here
		/// after calling the base.
		/// </summary>
		public virtual void GetFocus()
		{
			SubscribeToEvents();
			HasFocus = true;
		}

		public virtual void LoseFocus()
		{
			UnSubscribeToEvents();
			HasFocus = false;
		}

		public void SubscribeToEvents()
		{
			if (IsSubscribedToEvents)
				UnSubscribeToEvents();

			MessageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
			if (CloseButton != null)
				CloseButton.onClick.AddListener(OnCloseButtonClicked);

			SubscribeToEventsInternal();

			IsSubscribedToEvents = true;
		}

		public void UnSubscribeToEvents()
		{
			if (!IsSubscribedToEvents)
				return;

			MessageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
			if (CloseButton != null)
				CloseButton.onClick.RemoveListener(OnCloseButtonClicked);

			UnSubscribeToEventsInternal();

			IsSubscribedToEvents = false;
		}

		public void Dispose()
		{
			if (!IsInitialized)
				return;

			LoseFocus();
			DisposeInternal();

			IsInitialized = false;
		}

		private void OnSecondElapsedEvent(IMessageBusEvent eventData)
		{
			Refresh();
		}

		private void OnCloseButtonClicked()
		{
			UiSystem.HideCurrentMenu();
		}

		protected virtual void InitializeInternal()
		{
		}

		protected virtual Sequence ShowAnimatedInternal(float duration = 0.2f)
		{
			Sequence sequence = DOTween.Sequence().SetId("UI");
			sequence.Append(CanvasGroup.DOFade(1, duration));

			return sequence;
		}

		protected virtual Sequence HideAnimatedInternal(float duration = 0.2f)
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

		/// <summary>
		/// Runs every second while the menu has the focus.
		/// </summary>
		protected virtual void Refresh()
		{
		}
	}
}
