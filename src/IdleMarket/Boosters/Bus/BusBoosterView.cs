/*
 * Moves a pooled bus along a path with its SplineMovable. Before each move it swaps the body mesh
 * to the bus visuals of the market's current evolution setup. VisualPoint reports the animated
 * model's position, which the controller uses to place spawned clients.
 */
using System;

using Zaltanix.IdleMarket.Behaviours;
using Zaltanix.IdleMarket.Market;

using Zenject;

using UnityEngine;

namespace Zaltanix.IdleMarket.Boosters.Bus
{
    public class BusBoosterView : MonoBehaviour
    {
        [SerializeField] private SplineMovable _movable;
        [SerializeField] private Animator _animator;
        [SerializeField] private MeshFilter _bodyMeshFilter;

        [Inject] private MarketSystem _marketSystem;

        public Vector3 VisualPoint
        {
            get
            {
                return _animator.transform.position;
            }
        }

        [Serializable]
        public struct Visuals
        {
            public Mesh bodyMesh;
        }

        public void MoveThroughPath(Vector3[] path, Action onFinished = null)
        {
            ApplyVisuals(_marketSystem.View.EvolutionVisualSetup.BusVisuals);

            _movable.Move(path, () =>
            {
                onFinished?.Invoke();
            });
        }



        private void ApplyVisuals(Visuals visuals)
        {
            // A setup without a bus mesh keeps whatever mesh the body already has.
            if(visuals.bodyMesh == null) 
                return;

            this._bodyMeshFilter.mesh = visuals.bodyMesh;
        }
    }
}
