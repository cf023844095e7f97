/*
 * Leads a VIP along a path of scene points: the gems path when the model has gem rewards, the
 * money path otherwise. GoToNextPoint targets the next point and advances the index. If the path
 * is empty on entry, the person's cash goes straight to the market and VIPSystem takes the person
 * out.
 */
using UnityEngine;

using Zaltanix.IdleMarket.Market;
using Zaltanix.IdleMarket.VIP;
using Zaltanix.IdleMarket.Model;

namespace Zaltanix.IdleMarket.People
{
    internal class PeopleStateMoveVIP : PeopleStateBase
    {


        VIPSystem _vipSystem;
        float waitingTime;
        int actualPoint;
        Transform[] points;

        bool fxShow;

        double _totalMoneyPerPoint;


        private PeopleVIPView _vipView => _view as PeopleVIPView;

        public PeopleStateMoveVIP(PeopleModel model, PeopleView view, MarketSystem market,VIPSystem vipSystem) : base(model, view, market)
        {
            _vipSystem = vipSystem;
        }

        public override void Enter()
        {
            actualPoint = 0;


            if (_model.rewardVIPGems > 0)
            {
                points = _marketSystem.GetVIPGemsPathPoints();
            }
            else
            {
                points = _marketSystem.GetVIPMoneyPathPoints();
                
                // Splits the carried cash evenly over the money path; for example, 100 over 4
                // points gives 25 per point.
                _totalMoneyPerPoint = _model.accumulatedCash / points.Length;
            }

            fxShow = false;

            // An empty path fails on this first call, so the person is settled at once instead of
            // walking.
            if (!GoToNextPoint())
            {
                Debug.LogError("No points defined in market for VIP path!");
                _marketSystem.AddMoneyAmount(_model.accumulatedCash);
                _vipSystem.ExitMarket(_model.id);
            }

            waitingTime = 0;
        }

        System.Collections.IEnumerator WaitAndGoNextPoint()
        {
            yield return new WaitForSeconds(0.5f);

            if (!GoToNextPoint())
            {
                _vipSystem.ExitMarket(_model.id);
            }
            
            fxShow = false;
        }

        /// <summary>
        /// The index moves past the point just targeted, so with 3 points the fourth call returns
        /// false.
        /// </summary>
        protected bool GoToNextPoint()
        {
            if (actualPoint >= points.Length)
            {
                return false;
            }
            else
            {
                _model.targetPosition = points[actualPoint].position;
                _view.MoveToTargetPosition();
                actualPoint++;
                return true;
            }
        }




        /// <summary>
        /// Stops any running person animation when leaving the VIP path.
        /// </summary>
        public override void Exit()
        {
            _view.CancelPersonAnimation();
        }

        public override void Tick(float deltaTime)
        {

        }
    }
}
