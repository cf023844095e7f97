using Zenject;

namespace zaltanix.coreserver.calls
{
	/// <summary>
	/// Creates any call through the container, so its [Inject] constructor, fields and OnInject run
	/// although most calls have no binding of their own.
	/// </summary>
	public class CallFactory
	{
		[Inject] private DiContainer _container;

		public T Create<T>() where T : CallBase
		{
			return _container.Instantiate<T>();
		}
	}
}
