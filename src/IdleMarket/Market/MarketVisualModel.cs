using System;
using System.Collections.Generic;
using Zaltanix.IdleMarket.Utils;
using UnityEngine;

namespace Zaltanix.IdleMarket.Market
{
    /// <summary>
    /// Component of the market layout prefabs (SuperMarket/market/market_*): the places of the
    /// layout that the gameplay uses. Each zone of the market stands at the point listed for its id.
    /// </summary>
    public class MarketVisualModel : MonoBehaviour
    {
        [Serializable]
        public class ZonePoint
        {
            public string zone;
            public Transform point;
        }

        [Header("Customers")]
        public Transform exit;
        public BoxCollider waitZone;
        public BoxCollider checkoutWaitZone;

        [Header("Zones")]
        [SerializeField] private ZonePoint[] _zonePoints = new ZonePoint[0];

        [Header("Office")]
        public GameObject generalManager;
        public WorldNotificationAlert managerNotification;

        [Header("VIP")]
        public Transform[] pointsVIPGems = new Transform[0];
        public Transform[] pointsVIPShops = new Transform[0];

        public Dictionary<string, Transform> zone2Transform { get; private set; } = new Dictionary<string, Transform>();

        public void Init()
        {
            zone2Transform = new Dictionary<string, Transform>();
            foreach (ZonePoint zonePoint in _zonePoints)
            {
                zone2Transform[zonePoint.zone] = zonePoint.point;
            }

            if (managerNotification != null)
            {
                managerNotification.Initialize();
            }
        }

        /// <summary>
        /// How many checkouts the layout has a place for.
        /// </summary>
        public int GetMaxCashiers()
        {
            int count = 0;
            foreach (string zone in zone2Transform.Keys)
            {
                if (zone.StartsWith("CHECKOUT")) count++;
            }
            return count;
        }
    }
}
