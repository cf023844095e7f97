namespace zaltanix.coreserver.calls
{
	/// <summary>
	/// The factory of one call type, bound with BindFactory&lt;CallX, CallX.Factory&gt;: the container
	/// creates the call, so its [Inject] members and OnInject run.
	/// </summary>
	public class CallCreator<T> : Zenject.Factory<T>, ICallCreator where T : CallBase
	{
		public CallBase CreateCall()
		{
			return Create();
		}
	}
}
