/*
 * Hooks a Movable into Unity's lifecycle: it initializes the Movable on Awake and ticks it every
 * physics step with the fixed delta.
 */
using UnityEngine;

namespace Zaltanix.IdleMarket.Behaviours
{
    [RequireComponent(typeof(Movable))]
    public class MovableUnityBinder : MonoBehaviour
    {
        private Movable _movable;
        
        private void Awake()
        {
            _movable = GetComponent<Movable>();
            _movable.Initialize();
        }

        private void FixedUpdate()
        {
            _movable.Tick(Time.fixedDeltaTime);
        }
    }
}
