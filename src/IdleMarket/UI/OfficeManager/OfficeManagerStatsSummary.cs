/*
 * Fills the market summary panel with six figures computed again from MarketSystem on each Refresh
 * call. These are the total shop benefit, clients purchasing, clients attended per minute, parking
 * occupancy, average checkout queue length and average checkout wait. Parking, queue and wait
 * labels each get a normal, warning or critical background chosen by fixed thresholds. Nothing is
 * cached between calls, and Refresh has to be called again to update the panel.
 */
using System;
using Zaltanix.IdleMarket.EventsSystem.EventModels;
using Zaltanix.IdleMarket.EventsSystem.EventSystems;
using Zaltanix.IdleMarket.Generators;
using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.UI.Buttons;
using Zaltanix.IdleMarket.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.IdleMarket.UI.OfficeManager
{
    public class OfficeManagerStatsSummary : MonoBehaviour
    {
        #region Widget Paths

        [SerializeField] private TextMeshProUGUI _clientBenefitLabel;
        [SerializeField] private TextMeshProUGUI _clientsPurchasingLabel;
        [SerializeField] private TextMeshProUGUI _clientAttendedLabel;

        [SerializeField] private TextMeshProUGUI _parkingUsageLabel;
        [SerializeField] private Image _parkingUsageBackground;

        [SerializeField] private TextMeshProUGUI _cashierQueueLabel;
        [SerializeField] private Image _cashierQueueBackground;
        [SerializeField] private TextMeshProUGUI _cashierWaitTimeLabel;
        [SerializeField] private Image _cashierWaitTimeBackground;

        [Header("Resources")]
        [SerializeField] private Sprite _normalBackground;
        [SerializeField] private Sprite _warningBackground;
        [SerializeField] private Sprite _criticalBackground;

        #endregion
        

        [Inject] protected MarketSystem MarketSystem
        {
            get;
            private set;
        }

        public void Refresh()
        {
            var clientsBenefit = CalculateClientBenefit();
            var clientsPurchasing = CalculateClientsPurchasing();
            var clientAttendedByMinute = CalculateClientsAttendedByMinute();
            var parkingUsage = CalculateParkingUsage();
            var cashierQueue = CalculateCashierQueueLength();
            var cashierWaitTime = CalculateWaitTimeInCashier();


            // Set the data into the text
            _clientBenefitLabel.text = clientsBenefit.ToShortUnitWithUnits();
            _clientsPurchasingLabel.text = clientsPurchasing.ToString();

            var cmPerMinTextFormat = Language.Get("CM_PER_MIN", "COMMON");
            _clientAttendedLabel.text = String.Format(cmPerMinTextFormat, clientAttendedByMinute.ToString("N0"));

            // The "P0" format turns the occupancy rate into a whole percentage, so 0.8 shows as
            // 80% in a culture-dependent form.
            _parkingUsageLabel.text = parkingUsage.ToString("P0");

            // Parking is normal below 0.75, warning from 0.75 up to 0.9, and critical at 0.9 or
            // above; for example, 0.8 gives the warning background.
            if (parkingUsage < 0.75f)
            {
                _parkingUsageBackground.sprite = _normalBackground;
            }
            else if (parkingUsage < 0.9f)
            {
                _parkingUsageBackground.sprite = _warningBackground;
            }
            else
            {
                _parkingUsageBackground.sprite = _criticalBackground;
            }

            // The queue figure is an average, so it can have a fraction; "0.##" prints 3.5 as
            // "3.5" and 3 as "3".
            _cashierQueueLabel.text = cashierQueue.ToString("0.##");

            // A queue below 3 is normal, from 3 up to 4 is warning, and 4 or more is critical.
            if (cashierQueue < 3)
            {
                _cashierQueueBackground.sprite = _normalBackground;
            }
            else if (cashierQueue < 4)
            {
                _cashierQueueBackground.sprite = _warningBackground;
            }
            else
            {
                _cashierQueueBackground.sprite = _criticalBackground;
            }

            // The plural seconds key is chosen only above 1; a wait of exactly 1, or 0 when no
            // checkout qualifies, uses the singular key.
            var clientsMinInLineLanguageKey = cashierWaitTime > 1 ? "CM_SECONDS_SHORT" : "CM_SECOND_SHORT";
            var clientsMinInLineTextFormat = Language.Get(clientsMinInLineLanguageKey, "COMMON");
            _cashierWaitTimeLabel.text = string.Format("{0:0.##} {1}", cashierWaitTime, clientsMinInLineTextFormat);
            
            // A wait below 3 is normal, from 3 up to 5 is warning, and 5 or more is critical.
            if (cashierWaitTime < 3)
            {
                _cashierWaitTimeBackground.sprite = _normalBackground;
            }
            else if (cashierWaitTime < 5)
            {
                _cashierWaitTimeBackground.sprite = _warningBackground;
            }
            else
            {
                _cashierWaitTimeBackground.sprite = _criticalBackground;
            }
        }
        

        #region AUX

        /// <summary>
        /// Adds up GetCurrentProduction for built shops only, using a double so large totals keep
        /// their precision before ToShortUnitWithUnits formats them.
        /// </summary>
        private double CalculateClientBenefit()
        {
            var marketModel = MarketSystem.GetModel();
            var benefit = 0.0d;

            foreach (var generatorModel in marketModel.zones.Values)
            {
                if (generatorModel.isShop && generatorModel.IsBuilt)
                {
                    benefit += generatorModel.GetCurrentProduction();
                }
            }

            return benefit;
        }

        private int CalculateClientsPurchasing()
        {
            return MarketSystem.PeoplePurchasingInMarketCount;
        }

        /// <summary>
        /// Adds up ClientsPerMinute over built shops; the label then rounds the total with "N0".
        /// </summary>
        private float CalculateClientsAttendedByMinute()
        {
            var marketModel = MarketSystem.GetModel();
            var clientAttendedByMinute = 0.0f;

            foreach (var generatorModel in marketModel.zones.Values)
            {
                if (generatorModel.isShop && generatorModel.IsBuilt)
                {
                    clientAttendedByMinute += generatorModel.ClientsPerMinute;
                }
            }

            return clientAttendedByMinute;
        }

        private float CalculateParkingUsage()
        {
            return MarketSystem.parkingController.OccupancyRate;
        }

        /// <summary>
        /// Averages queueCheckout.Count over built checkouts; for example, queues of 2 and 5 give 7
        /// / 2 = 3.5, and with no built checkout the result is 0.
        /// </summary>
        private float CalculateCashierQueueLength()
        {
            var marketModel = MarketSystem.GetModel();

            float clientsInLineCount = 0;
            int valid = 0;

            foreach (var generatorModel in marketModel.zones.Values)
            {
                if (generatorModel.isCheckout && generatorModel.IsBuilt)
                {
                    var clientsInLine = generatorModel.queueCheckout.Count;
                    clientsInLineCount += clientsInLine;

                    valid++;
                }
            }

            return valid > 0 ? clientsInLineCount / (float) valid : 0f;
        }

        /// <summary>
        /// Averages 60 divided by current production over built checkouts; for example, production
        /// 20 gives 1 / 20 * 60 = 3.
        /// </summary>
        private float CalculateWaitTimeInCashier()
        {
            var marketModel = MarketSystem.GetModel();

            float cashierTime = 0;
            int valid = 0;

            foreach (var generatorModel in marketModel.zones.Values)
            {
                // Checkouts with zero production are left out, which avoids dividing by zero and
                // keeps them out of the average count.
                if (generatorModel.isCheckout && generatorModel.IsBuilt && generatorModel.GetCurrentProduction() > 0)
                {
                    var waitTime = 1 / (float) generatorModel.GetCurrentProduction() * 60;
                    cashierTime += waitTime;
                    
                    valid++;
                }
            }

            return valid > 0 ? cashierTime / valid : 0f;
        }

        #endregion
    }
}
