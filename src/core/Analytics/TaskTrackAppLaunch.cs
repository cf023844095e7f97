/*
 * Runs as a task at app launch and sets the injected analytics provider's user id to the local
 * user id. On the user's first session of the day, it also sends a SESSION design event through
 * AppsFlyer with the user's amount of each resource. It then completes the task in either case.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.taskmanager;
using Zaltanix.Core.Analytics.Events;
using System.Collections.Generic;
using Zenject;

namespace Zaltanix.Core.Analytics
{
    public class TaskTrackAppLaunch : Task
    {
        [Inject]
        private IAnalyticsProvider _analyticsController;
        [Inject]
        private IGameStaticModel _gameStaticModel;
        [Inject]
        private UserController _userController;
        [Inject]
        private AppsFlyerAnalyticsProvider _appsflyerAnalytics;


        protected override void DoStart()
        {
            _analyticsController.SetUserId(_gameStaticModel.LocalUserId);

            if(_userController.View.Model.isfirstSessionOfDay)
            {
                Dictionary<string,string> resourcesParameters = new Dictionary<string, string>();
                // Each resource name maps to its amount as a string. A duplicate name in Resources
                // would make Add throw before Complete is reached.
                foreach(string resource in _gameStaticModel.Resources)
                {
                    int resourceAmount = _userController.GetResourceAmount(resource);
                    resourcesParameters.Add(resource, resourceAmount.ToString());
                }

                _appsflyerAnalytics.SendEvent(new DesignEvent("SESSION", resourcesParameters, null, 0f));
            }

            Complete();
        }
    }
}
