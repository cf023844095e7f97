using System;

namespace Zaltanix.Kernel.Tasking {
	// work that runs later: Then adds what runs after it succeeds
	public interface Promise {
		Promise Then(Action thenAction);
	}
}
