/*
 * Drives one pooled money van's look, parking animation and click handling. The animator binder
 * reports clicks and the ends of park-in and park-out; these set IsInteractable and fire the
 * callbacks stored by GoToParkingSlot and LeaveParkingSlot. A click counts only while the van is
 * parked, not over UI, and through any input filter, and then plays effects and raises OnClicked
 * for the owning system. A premium purchase event swaps the body mesh at once.
 */
using System;
using Zaltanix.Core.Game.Audio;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Events;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.PremiumResearch;
using Zaltanix.IdleMarket.Saves;
using Zaltanix.IdleMarket.UI;
using Zaltanix.Messaging;
using zaltanix.input;
using esUnity.engine.utils.unity;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Parking.MoneyVans
{
    public class MoneyVanView : DisplayerBase<MoneyVanModel>
    {
        [Serializable]
        public struct Visuals
        {
            public Mesh bodyMesh;
        }

        [SerializeField]
        private CarAnimatorBinder _animatorBinder;
        [SerializeField]
        private MeshFilter _bodyMeshFilter;
        [SerializeField]
        private ParticleSystem _clickedFx;

        /// <summary>
        /// Set by the owner, and receives this view once a click passes every guard.
        /// </summary>
        public Action<MoneyVanView> OnClicked;

        private Action OnParkInFinishedAction;
        private Action OnParkOutFinishedAction;

        [Inject] private AudioSystem _audioSystem;
        [Inject] private MarketSystem _marketSystem;
        [Inject] private PremiumResearchRuntimeModel _premiumResearchModel;

        public bool IsInteractable { get; private set; }
        public Vector3 VisualWorldPoint
        {
            get { return _animatorBinder.Animator.transform.position; }
        }
        public GameObject VisualElement { get { return _animatorBinder.gameObject; } }
        [Inject] protected FilteredInputModule Input { get; private set; }
        [Inject] protected IMessageBus MessageBus { get; private set; }

        protected override void InitializeInternal()
        {
            _animatorBinder.OnClicked = OnMouseDown;
            _animatorBinder.OnParkInFinished = OnParkedInFinished;
            _animatorBinder.OnParkOutFinished = OnParkedOutFinished;
        }


        protected override void ShowInternal(MoneyVanModel element)
        {
            // A freshly shown van cannot be clicked until its park-in completes.
            IsInteractable = false;
        }


        public void GoToParkingSlot(Action onFinished = null)
        {
            
            // At a multiplier of exactly 1 the regular visuals are used; any other value picks the
            // premium set.
            if (_premiumResearchModel.moneyVanMultiplier == 1)
            {
                ApplyVisuals(_marketSystem.View.EvolutionVisualSetup.MoneyVanVisuals);
            }
            else
            {
                ApplyVisuals(_marketSystem.View.EvolutionVisualSetup.MoneyVanPremiumVisuals);
            }
            
            IsInteractable = false;
            OnParkInFinishedAction = onFinished;
            // Setting IsParked starts the park-in transition, and OnParkedInFinished runs when the
            // binder reports that it has ended.
            _animatorBinder.Animator.SetBool("IsParked", true);
        }


        public void FinishTravelToParkingSlotInstantly()
        {
            // Normalized time 1 jumps to the last frame of ParkIn on layer 0 and skips the drive
            // in, so interactability and the callback are set here directly.
            _animatorBinder.Animator.Play("ParkIn", 0, 1f); // AnimationName, Layer, NormalizedTimeOffset
            IsInteractable = true;
            OnParkInFinishedAction?.Invoke();
        }


        public void LeaveParkingSlot(Action onFinished = null)
        {
            IsInteractable = false;
            OnParkOutFinishedAction = onFinished;
            _animatorBinder.Animator.SetBool("IsParked", false);
        }


        private void OnParkedInFinished()
        {
            IsInteractable = true;
            OnParkInFinishedAction?.Invoke();
        }


        private void OnParkedOutFinished()
        {
            OnParkOutFinishedAction?.Invoke();
        }


        protected void OnMouseDown()
        {
            if (!IsInteractable)
            {
                return;
            }

            // Ignores clicks that land on a UI element over the van.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) { return; }

            if (Input.isFilterEnabled)
            {
                // With the filter on, only the object whose name equals clickableObject may
                // respond.
                if (Input.clickableObject != name)
                {
                    return;
                }
            }

            _clickedFx.Play();

            PlayRandomSound();

            OnClicked?.Invoke(this);
        }


        private void PlayRandomSound()
        {
            // The integer overload leaves out the upper bound, so this picks one of four clips,
            // collect_truck_1 to collect_truck_4.
            int random = UnityEngine.Random.Range(1, 5);
            _audioSystem.Play("collect_truck_" + random);
        }


        private void ApplyVisuals(Visuals visuals)
        {
            // A missing mesh leaves the current body mesh in place.
            if (visuals.bodyMesh != null)
            {
                _bodyMeshFilter.mesh = visuals.bodyMesh;
            }
        }


        protected override void SubscribeToEventsInternal()
        {
            MessageBus.Subscribe<MoneyVanPremiumPurchasedEvent>(OnPremiumResearchPurchased);
        }


        protected override void UnSubscribeToEventsInternal()
        {
            MessageBus.UnSubscribe<MoneyVanPremiumPurchasedEvent>(OnPremiumResearchPurchased);
        }


        private void OnPremiumResearchPurchased(IMessageBusEvent message)
        {
            // Switches the visuals at once, also for a van that is already parked.
            ApplyVisuals(_marketSystem.View.EvolutionVisualSetup.MoneyVanPremiumVisuals);
        }
    }
}
