/*
 * Registers the friends feature with Zenject: one FriendsSystem built when the container starts,
 * the call types, and a factory for each of the invite, accept, remove, cancel and refresh calls.
 */
using zaltanix.corebase;
using zaltanix.coreserver.calls.friends;
using Zenject;

namespace Zaltanix.Assets.Game.Scripts.Installers
{
    public class DIFriendSystemInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<FriendsSystem>().AsSingle().NonLazy();
            
            Container.Bind<CallInvite>();
            Container.Bind<CallAccept>();
            Container.Bind<CallRemove>();
            Container.Bind<CallRefresh>();
            
            // Each factory binding lets consumers inject the nested Factory and call Create to get
            // a fresh call object per request.
            Container.BindFactory<CallInvite, CallInvite.Factory>().NonLazy();
            Container.BindFactory<CallAccept, CallAccept.Factory>().NonLazy();
            Container.BindFactory<CallRemove, CallRemove.Factory>().NonLazy();
            Container.BindFactory<CallCancel, CallCancel.Factory>().NonLazy();
            Container.BindFactory<CallRefresh, CallRefresh.Factory>().NonLazy();
        }
    }
}
