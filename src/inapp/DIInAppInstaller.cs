using Zenject;

namespace zaltanix.inapp
{
	/// <summary>
	/// Binds the in-app purchase systems: the device store (NativeInAppSystem) and the purchase
	/// flow (InAppSystem), each under its interface and its own type.
	/// </summary>
	public class DIInAppInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.BindAllInterfacesAndSelf<NativeInAppSystem>().To<NativeInAppSystem>().AsSingle();
			Container.BindAllInterfacesAndSelf<InAppSystem>().To<InAppSystem>().AsSingle();
		}
	}
}
