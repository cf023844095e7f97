/*
 * Shows a VIP person, placing its visual at the parking's VIP client point when spawned.
 */
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.People;
using UnityEngine;

namespace Zaltanix.IdleMarket.VIP
{
    public class PeopleVIPView : PeopleView
    {
        private readonly string LEAVE_PARKING_ANIMATION_STATE = "LeaveParking";
        
        private Animator _animator;

        public bool IsOnVIPZone { get; private set; }

        public override void Initialize(PeopleModel model)
        {
            base.Initialize(model);
            _animator = GetComponent<Animator>();
        }

        public override void SpawnPerson()
        {
            // IsOnVIPZone becomes true here and is not reset in this class.
            IsOnVIPZone = true;
            _visualMan.gameObject.SetActive(true);
            _visualMan.transform.position = _marketSystem.parkingController.VipClientPoint;
        }

        public void ShowMoney()
        {
            // Reuses the checkout payment feedback, passing 0.
            ShowPayInCheckoutFeedback(0f);
        }
    }
}
