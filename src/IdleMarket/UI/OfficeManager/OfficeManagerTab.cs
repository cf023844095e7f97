using zaltanix.coreserver.controllers;
using Zaltanix.Messaging;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    /// <summary>
    /// One tab of the office manager menu. Open and Close are what the menu calls: while a tab is
    /// open it gets OnSecondElapsed every second of server time. Subclasses draw their content in
    /// ShowAnimated.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class OfficeManagerTab : MonoBehaviour
    {
        [Inject] protected IMessageBus MessageBus { get; private set; }

        public bool IsOpen { get; private set; }

        private Sequence _visibilitySequence;

        public void Initialize()
        {
            InitializeInternal();
        }

        public Sequence Open(float duration = 0.2f)
        {
            if (!IsOpen)
                MessageBus.Subscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
            IsOpen = true;

            // A close still running would deactivate the tab at its end.
            _visibilitySequence?.Kill(false);
            gameObject.SetActive(true);
            _visibilitySequence = ShowAnimated(duration);
            return _visibilitySequence;
        }

        public Sequence Close(float duration = 0.2f)
        {
            if (IsOpen)
                MessageBus.UnSubscribe<ServerTimeController.SecondElapsedEvent>(OnSecondElapsedEvent);
            IsOpen = false;

            _visibilitySequence?.Kill(false);
            Sequence sequence = HideAnimated(duration);
            sequence.AppendCallback(() => gameObject.SetActive(false));
            _visibilitySequence = sequence;
            return sequence;
        }

        protected virtual void InitializeInternal()
        {
        }

        public virtual Sequence ShowAnimated(float duration = 0.2f)
        {
            var sequence = DOTween.Sequence().SetId("UI");
            sequence.Append(GetComponent<CanvasGroup>().DOFade(1f, duration));
            return sequence;
        }

        public virtual Sequence HideAnimated(float duration = 0.2f)
        {
            var sequence = DOTween.Sequence().SetId("UI");
            sequence.Append(GetComponent<CanvasGroup>().DOFade(0f, duration));
            return sequence;
        }

        private void OnSecondElapsedEvent(IMessageBusEvent eventData)
        {
            OnSecondElapsed();
        }

        protected virtual void OnSecondElapsed()
        {
        }
    }
}
