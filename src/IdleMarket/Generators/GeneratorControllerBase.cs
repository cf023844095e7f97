using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Generators
{
    /// <summary>
    /// Controller of one market zone, on the pooled object that GeneratorModel.controller names,
    /// next to its view. MarketSystem ticks it every frame. A booster can boost it for some
    /// seconds, during which GeneratorModel.IsBoosted is set.
    /// </summary>
    public abstract class GeneratorControllerBase : MonoBehaviour
    {
        [SerializeField] protected GeneratorViewBase _view;

        [Inject] protected IMessageBus MessageBus { get; private set; }

        protected GeneratorModel _model;

        private float _boostTimeLeft;

        public GeneratorViewBase View => _view;

        public virtual void Init(GeneratorModel model)
        {
            _model = model;
            _view.Init(model);
        }

        public virtual void Tick(float deltaTime)
        {
            if (_boostTimeLeft <= 0) return;

            _boostTimeLeft -= deltaTime;
            if (_boostTimeLeft <= 0)
            {
                _boostTimeLeft = 0;
                _model.IsBoosted = false;
            }
        }

        /// <summary>
        /// Clears the controller's own state before it goes back to the pool.
        /// </summary>
        public virtual void Reset()
        {
            if (_model != null)
            {
                _model.IsBoosted = false;
            }
            _boostTimeLeft = 0;
        }

        /// <summary>
        /// Called after the model's level went up. Returns true when the zone's visuals changed.
        /// </summary>
        public bool BuildOrLevelUp(bool updateVisuals)
        {
            if (!updateVisuals) return false;
            return RefreshVisuals(false);
        }

        public bool RefreshVisuals(bool force)
        {
            return _view.RefreshVisuals(force);
        }

        public virtual void SetPosition(Transform point)
        {
            transform.position = point.position;
            transform.rotation = point.rotation;
        }

        public string GetId()
        {
            return _model.id;
        }

        public void StartBoost(float seconds)
        {
            _boostTimeLeft = seconds;
            _model.IsBoosted = true;
            OnBoostStarted();
        }

        protected virtual void OnBoostStarted()
        {
        }
    }
}
