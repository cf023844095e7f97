/*
 * Startup task that completes as soon as it starts and sets dontRunAgain.
 */
using Zaltanix.Core.Analytics;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.Core.Analytics {
	public class TaskInitAnalytics : Task {
		[Inject]
		IAnalyticsProvider _analyticsController;

		protected override void DoStart() {
			dontRunAgain = true;
			Complete();
		}
	}
}
