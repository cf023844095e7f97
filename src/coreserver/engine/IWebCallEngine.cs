/*
 * Accepts new web calls for running, and can be initialised and stopped.
 */
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.engine{
	public interface IWebCallEngine{
		void AddNewCall(CallBase newCall);
		void InitEngine();
		void Stop();
	}
}
