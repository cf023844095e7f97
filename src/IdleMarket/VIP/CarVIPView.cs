/*
 * Handles the visual side of a VIP car. It drives the car to and from the VIP parking slot and
 * swaps body and wheel meshes for the current evolution before parking. It plays a glow effect
 * once the slot is reached.
 */
using System;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.Checkout;
using Zaltanix.IdleMarket.Evolution;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.UI.Popups;
using UnityEngine;

namespace Zaltanix.IdleMarket.VIP
{
    public class CarVIPView : CarView
    {
        #region Inspector Variables

        [Header("References")]
        [SerializeField] private ParticleSystem _glowParticles;

        [SerializeField] private MeshFilter _bodyMeshFilter;
        [SerializeField] private MeshFilter _wheelsMeshFilter;

        #endregion

        /// <summary>
        /// Refreshes meshes, hides the glow and starts the drive. goingToParking stays true until
        /// OnVIPSlotReached clears it, and the method always returns true.
        /// </summary>
        public override bool EnterParking()
        {
            int idx = _marketSystem.GetModel().evolution;
            RefreshVisuals();
            goingToParking = true;
            HideGlow();
            _car.GoToVipParkingSlot(OnVIPSlotReached);
            return true;
        }

        public override void ExitParking()
        {
            hasArrivedToZone = false;
            _car.LeaveParkingFromVipSlot(OnLeaveParkingFinished);
        }
        
        /// <summary>
        /// Snaps the car to the end of its current movement. Inbound phases finish by parking in
        /// the VIP slot and outbound phases end outside the parking; Parked and any other phase
        /// change nothing.
        /// </summary>
        public override void ForcePark()
        {
            switch (_car.TravelPhase)
            {
                case CarMovementView.Phase.ParkingIn:
                case CarMovementView.Phase.TravelingToVipSlot:
                    _car.FinishCurrentTravelInstantly();
                    _car.ParkInVipSlotInstantly();
                    OnVIPSlotReached();
                    break;

                // The car is already parking out, so it is only placed outside, without finishing
                // a travel first.
                case CarMovementView.Phase.ParkingOut:
                    _car.PlaceOutsideParking();
                    OnLeaveParkingFinished();
                    break;

                case CarMovementView.Phase.TravelingOutOfParking:
                    _car.FinishCurrentTravelInstantly();
                    _car.PlaceOutsideParking();
                    OnLeaveParkingFinished();
                    break;

                case CarMovementView.Phase.Parked:
                    break;
                    
                default:
                    return;
            }
        }

        #region VIP Visual (Glow particles)

        public void ShowGlow()
        {
            _glowParticles.Play();
        }

        public void HideGlow()
        {
            _glowParticles.Stop();
        }

        #endregion

        private void OnVIPSlotReached()
        {
            ShowGlow();

            /* Sorry, much easier to force this in idle market */
            goingToParking = false;
        }

        #region Visuals

        private void RefreshVisuals()
        {
            EvolutionVisualsSetup visualSetup = _marketSystem.View.EvolutionVisualSetup;

            ApplyVisuals(visualSetup.VIPVisuals);
        }

        private void ApplyVisuals(Visuals visuals)
        {
            // A null mesh leaves the current one in place, so a setup may override only the body
            // or only the wheels.
            if (visuals.bodyMesh != null)
            {
                _bodyMeshFilter.mesh = visuals.bodyMesh;
            }

            if (visuals.wheelsMesh != null)
            {
                _wheelsMeshFilter.mesh = visuals.wheelsMesh;
            }
        }

        /// <summary>
        /// Serializable so the evolution setup can hold VIP meshes as inspector data.
        /// </summary>
        [Serializable]
        public struct Visuals
        {
            public Mesh bodyMesh;
            public Mesh wheelsMesh;
        }

        #endregion
    }
}
