/*
 * PlayMaker state actions for market scripting, each getting the shared GameplaySystem by
 * injection. One tops the bank up to a floor; the other spawns a money van, snaps it into its
 * parking slot and publishes its visual object to the state machine. Both call Finish inside
 * OnEnter, so neither runs across frames.
 */
using HutongGames.PlayMaker;
using Zaltanix.IdleMarket.Market;
using Zenject;
using zaltanix.corebase;
using Zaltanix.IdleMarket.PremiumResearch;

using Zaltanix.Core.Analytics;
using Zaltanix.IdleMarket.Parking.MoneyVans;
using Zaltanix.IdleMarket.Cars;
using Zaltanix.IdleMarket.UI;
using zaltanix.achievements;

namespace Zaltanix.IdleMarket.Market
{
    [ActionCategory("Zaltanix/Market")]
    public abstract class MarketAction : FsmStateAction
    {
        [Inject] protected GameplaySystem GameplaySystem { get; private set; }
    }

    public class EnsureMinimumMoney : MarketAction
    {
        public FsmInt Money;

        public override void OnEnter()
        {
            double currentBank = GameplaySystem.MarketSystem.GetMoney();
            // Only a shortfall is added. With a bank of 300 and Money at 1000 the diff is 700; at
            // 1500 it is negative and the bank stays as is, so money is never removed.
            double diff = Money.Value - currentBank;

            if (diff > 0)
            {
                GameplaySystem.MarketSystem.AddMoneyAmount(diff);
            }

            Finish();
        }
    }

    public class SpawnMoneyVanParked : MarketAction
    {
        [Inject] private IAnalyticsProvider _analytics;

        public FsmGameObject VanReferenceOutput;

        public override void OnEnter()
        {
            // This spawn ignores the countdown, and SpawnVan also rerolls the next tier and delay.
            var view = GameplaySystem.MoneyVanSystem.SpawnVan();

            if (view == null)
            {
                _analytics.SendEvent(new ErrorEvent("TUTORIAL_NO_MONEY_VAN", ErrorEvent.ESeverity.Critical, "Failed to create money van during tutorial"));
            }
            else
            {
                view.FinishTravelToParkingSlotInstantly();
                VanReferenceOutput.Value = view.VisualElement;
            }

            Finish();
        }
    }
}
