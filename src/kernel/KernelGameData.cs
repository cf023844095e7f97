using zaltanix.corebase;
using zaltanix.corebase.user;
using Zenject;

namespace zaltanix.kernel {
    // the game data and the local player that the login puts in the kernel's container
    public partial class Kernel {
        [Inject]
        private DiContainer _container;

        public IGameStaticModel gameData {
            get {
                return _container.Resolve<IGameStaticModel>();
            }
        }

        public UserModel player {
            get {
                return _container.Resolve<UserModel>("localplayer");
            }
        }
    }
}
