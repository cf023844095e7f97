using Zenject;

namespace zaltanix.inapp
{
	/// <summary>
	/// Binds the in-game purchases (InGameSystem) under its interface and its own type.
	/// </summary>
	public class DIInGameInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.BindAllInterfacesAndSelf<InGameSystem>().To<InGameSystem>().AsSingle();
		}
	}
}
