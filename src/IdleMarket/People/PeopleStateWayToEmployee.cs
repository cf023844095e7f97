/*
 * Walks the person to the employee's target position and calls CustomerArrived on that employee
 * once on arrival.
 */
using Zaltanix.IdleMarket.Market;
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.People
{
    internal class PeopleStateWayToEmployee : PeopleStateBase
    {
        private bool _informedZone ;
        

        public PeopleStateWayToEmployee(PeopleModel model, PeopleView view, MarketSystem market)
            : base(model, view, market)
        {

        }

        public override void Enter()
        {
            _informedZone = false;
            // If the view already stands at the target, such as after SetOnEmployee's teleport,
            // the employee is told at once instead of waiting for TargetReached.
            if (_view.IsInTargetPosition)
            {
                Debug.Log(_view.VisualObject + " already arrived!");
                InformArrived();
            }
            else
            {
                _view.MoveToTargetPosition();

            }
        }

        public override void Exit()
        {
            base.Exit();
        }

        public override void Tick(float deltaTime)
        {

            if (_view.TargetReached && !_informedZone)
            {
                InformArrived();
            }
        }

        /// <summary>
        /// Setting _informedZone limits the notice to one per entry into this state.
        /// </summary>
        void InformArrived()
        {
            
             _model.targetEmployee.CustomerArrived();
            _informedZone = true;
        }
    }
}
