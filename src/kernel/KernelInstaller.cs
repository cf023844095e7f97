using zaltanix.corebase;
using zaltanix.coreserver;
using zaltanix.ui;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zenject;

namespace zaltanix.kernel {
    // the core bindings that every scene's container sees through the kernel's root container: the kernel, the
    // restart manager, the settings assets, the message bus and the main container
    public class KernelInstaller : MonoInstaller {
        public Kernel kernel;
        public RestartManager restartManager;
        public KernelSettings kernelSettings;
        public GameSettings gameSettings;
        public CoreServerSettings coreServerSettings;
        public UISettings uiSettings;

        public override void InstallBindings() {
            Container.Bind<DiContainer>().WithId("MainContainer").FromInstance(Container);
            Container.Bind<Kernel>().FromInstance(kernel);
            Container.Bind<RestartManager>().FromInstance(restartManager);

            Container.Bind<KernelSettings>().FromInstance(kernelSettings);
            Container.Bind<GameSettings>().FromInstance(gameSettings);
            Container.Bind<CoreServerSettings>().FromInstance(coreServerSettings);
            Container.Bind<UISettings>().FromInstance(uiSettings);

            // everyone shares one controller; it holds a global and a local bus of its own
            Container.Bind<IMessageBus>().To<MessageBus>().AsTransient().WhenInjectedInto<MessageBusController>();
            Container.BindAllInterfacesAndSelf<MessageBusController>().To<MessageBusController>().AsSingle();
        }
    }
}
