/*
 * Produces a new CallBase each time CreateCall is invoked.
 */
namespace zaltanix.coreserver.calls{
	public interface ICallCreator
	{
		CallBase CreateCall();
	}
}
