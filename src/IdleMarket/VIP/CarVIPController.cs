/*
 * Controls a VIP car whose reward depends on its occupants. The gem and money properties are
 * recomputed on each read from the people currently inside the model. The first valid click on a
 * parked car hides its glow and opens the watch-video popup. That popup offers gems when any
 * occupant carries a positive gem reward and a money multiplier otherwise.
 */
using System;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.IAP;
using Zaltanix.IdleMarket.People;
using Zaltanix.IdleMarket.Tutorial;
using Zaltanix.IdleMarket.UI;
using Zaltanix.IdleMarket.UI.Popups;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Zaltanix.IdleMarket.VIP
{
    public class CarVIPController : CarController
    {
        /// <summary>
        /// Zenject factory that builds the controller from a car model and its VIP view.
        /// </summary>
        public class Factory : Factory<CarModel, CarVIPView, CarVIPController>
        {
        }
        
        public bool HasWatchedVideo;
        
        /// <summary>
        /// Latched true by the first accepted click and never reset here, so later clicks are
        /// ignored.
        /// </summary>
        public bool HasBeenClicked { get; private set; }
        
        public bool HasGemsAsReward 
        {
            get
            {
                // True as soon as one occupant has a Gems reward of more than zero gems.
                foreach (PeopleController people in Model.peopleInside)
                {
                    if (people.GetModel().reward == PeopleModel.RewardType.Gems &&
                        people.GetModel().rewardVIPGems > 0)
                    {
                        return true;    
                    }
                }
                return false;
            }
        }
        
        public int GemsRewardAmount
        {
            get
            {
                int gemsToReturn = 0;
                // Sums the gems of every Gems occupant, zero amounts included: occupants with 3
                // and 0 gems give 3.
                foreach (PeopleController people in Model.peopleInside)
                {
                    PeopleModel peopleModel = people.GetModel();
                    if (peopleModel.reward == PeopleModel.RewardType.Gems)
                    {
                        gemsToReturn += peopleModel.rewardVIPGems;
                    }
                }
                return gemsToReturn;
            }
        }

        public float MoneyRewardMultiplier
        {
            get
            {
                // Starts at 0, not 1, so the multipliers add up. Money occupants with 1.5 and 2
                // give 3.5, and a car with no money occupant gives 0.
                float moneyMultiplier = 0f;
                foreach (PeopleController people in Model.peopleInside)
                {
                    PeopleModel peopleModel = people.GetModel();
                    if (peopleModel.reward == PeopleModel.RewardType.Money || 
                        peopleModel.reward == PeopleModel.RewardType.MoneyFromMissingGems)
                    {
                        moneyMultiplier += peopleModel.rewardVIPMoneyMultiplier;
                    }
                }
                return moneyMultiplier;
            }
        }

        #region External References

        public CarVIPView CarVIPView { get; private set; }

        [Inject]
        protected UISystem UISystem { get; private set; }

        [Inject]
        protected VIPSystem VIPSystem { get; private set; }
        
        [Inject]
        protected zaltanix.input.FilteredInputModule Input { get; private set; }

        #endregion

        public CarVIPController(CarModel model, CarVIPView view) : base(model, view)
        {
            CarVIPView = view;

            // The passed model is changed in place, so a non-VIP model given here becomes VIP for
            // everything that shares it.
            if (!model.isVIP)
            {
                Debug.LogWarning("Associating car model " + model.id +
                                 " to VIP controller, but model is not VIP. Forcing VIP in model.");
                model.isVIP = true;
            }
        }

        /// <summary>
        /// Empty override, so the base going-to-parking state does nothing for a VIP car.
        /// </summary>
        protected override void StateGoingToParking()
        {
        }

        [Obsolete("VIP car no longer spawns a VIP client. Stability is not assured.")]
        public void SpawnVIPClients()
        {
            foreach (PeopleController peopleController in Model.peopleInside)
            {
                if (peopleController is PeopleVIPController peopleVIPController)
                {
                    peopleVIPController.EnablePerson(-2, this);
                    peopleVIPController.SpawnClient();
                }
            }
        }

        public void RemovePeopleInside()
        {
            // Removes each non-null occupant from the VIP system by id; the peopleInside list
            // itself is left unchanged.
            foreach(PeopleController peopleController in Model.peopleInside)
            {
                if(peopleController != null)
                {
                    VIPSystem.RemovePerson(peopleController.GetModel().id);
                }
            }
        }

        private void EnterWaitPersonState()
        {
            Status = eStatus.WAITING_TO_RETURN_PEOPLE;
        }
        
        /// <summary>
        /// The guards run in order: parking must be finished, the car not yet clicked and the
        /// pointer off UI elements. While the input filter is on, the clicked view's name must also
        /// match the allowed object.
        /// </summary>
        protected override void OnClickedEvent(CarView clickedCarView)
        {
            if(View.IsParkingFinished() == false)
            {
                return;
            }
            
            if (HasBeenClicked == true)
            {
                return;
            }

            if (EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
            
            if(Input.isFilterEnabled == true)
            {
                if(Input.clickableObject != clickedCarView.name)
                {
                    return;
                }
            }
            
            HasBeenClicked = true;

            CarVIPView.HideGlow();
            
            WatchVIPVideoPopup popup = UISystem.Popups.ShowWatchVIPVideoPopup();

            // Gems take precedence: if any occupant has gems, money multipliers are not offered
            // even when present.
            if (HasGemsAsReward)
            {
                popup.RewardGems(GemsRewardAmount);
            }
            else
            {
                popup.RewardMoney(MoneyRewardMultiplier);
            }
        }
    }
}
