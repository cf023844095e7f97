/*
 * Unity component that gets a serialized GameplaySystem plus injected static market model and
 * MarketSystem, and declares no methods.
 */
using Zaltanix.IdleMarket.Model;
using UnityEngine;
using Zenject;


namespace Zaltanix.IdleMarket.Market
{
    public class MarketSimulation : MonoBehaviour
    {
        [SerializeField] private GameplaySystem _gameplaySystem;
        [Inject] private MarketGameStaticModel _gameStaticModel;

        private MarketModel _marketModel;
        [Inject] private MarketSystem _marketSystem;

    }
}
