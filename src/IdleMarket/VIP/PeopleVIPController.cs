/*
 * Controls a VIP person: it forces the VIP flag on the model and exposes whether the view is in
 * the VIP zone.
 */
using System;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.People;
using UnityEngine;
using UnityEngine.Events;

namespace Zaltanix.IdleMarket.VIP
{
    public class PeopleVIPController : PeopleController
    {
        public PeopleVIPView view { get; private set; }

        public PeopleVIPController(MarketSystem marketSystem, PeopleModel model, PeopleVIPView view, PeopleSystem peopleSystem, VIPSystem vipSystem) :
            base(marketSystem, model, view, peopleSystem, vipSystem)
        {
            model.isVIP = true;
            this.view = view;
        }

        public bool IsOnVIPZone
        {
            get { return view.IsOnVIPZone; }
        }
        
        public void GoToVIPZone(Action onFinished = null)
        { 
        }

        public void SpawnClient()
        {
            // Shows the person at the VIP client point through the view, then switches to the
            // VIP_PATH status.
            view.SpawnPerson();
            EnterStatus(PeopleModel.eStatus.VIP_PATH);
        }
    }
}
