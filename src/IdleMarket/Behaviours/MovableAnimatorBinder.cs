/*
 * Feeds a Movable's current movement and rotation speeds into Animator float parameters as
 * fractions of its configured speeds, so animation follows warm-up and deceleration.
 */
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Behaviours
{
    [RequireComponent(typeof(Animator))]
    public class MovableAnimatorBinder : MonoBehaviour, IInitializable
    {
        [Header("Parameters")]
        [SerializeField] private string _speedParameter;
        [SerializeField] private string _rotationParameter;
        
        [Header("References")]
        [SerializeField] private Movable _movable;
        private Animator _animator;

        /// <summary>
        /// Does nothing until Initialize has cached the Animator and a Movable is assigned. Values
        /// are current speed over configured speed: 2 of a configured 4 gives 0.5.
        /// </summary>
        public void Tick(float deltaTime)
        {
            if (_movable == null) return;
            if (_animator == null) return;

            var speedValue = _movable.CurrentMovementSpeed / (_movable.MovementSpeed);
            var rotationSpeed = _movable.CurrentRotationSpeed / (_movable.RotationSpeed);
            
            // An empty parameter name skips that parameter.
            if (!string.IsNullOrEmpty(_speedParameter))
            {
                _animator.SetFloat(_speedParameter, speedValue);
            }
            
            if (!string.IsNullOrEmpty(_rotationParameter))
            {
                _animator.SetFloat(_rotationParameter, rotationSpeed);
            }
        }

        public bool IsInitialized { get; private set; }
        
        public void Initialize()
        {
            if (IsInitialized) return;
            
            _animator = GetComponent<Animator>();
            
            IsInitialized = true;
        }
    }
}
