/*
 * Queues web calls, hands back the next one to process, and can be cleared.
 */
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.engine{
	public interface IWebCallScheduler{
		void AddRequest(CallBase callToEnqueue);
		CallBase GetNextCallToProcess();
		void Clear();
	}
}
