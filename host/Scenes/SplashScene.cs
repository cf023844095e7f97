using zaltanix.coreserver;
using zaltanix.corebase;
using zaltanix.kernel;
using zaltanix.taskmanager;
using zaltanix.ui;
using UnityEngine;
using Zenject;

namespace Host {
    // builds the splash scene "Splash" (build index 0, KernelSettings' initial scene): the first time, the kernel
    // root (kept with DontDestroyOnLoad, see Start.cs), then the scene's own objects.
    //
    // The parts of the kernel root and of the splash scene lie in their own files (host/Scenes/SplashScene.<Part>.cs,
    // `static partial class SplashScene`), which implement the hooks below; an unimplemented hook adds nothing.
    public static partial class SplashScene {
        public const string Name = "Splash";
        // the root SceneContext's contract: every scene's SceneContext names it as its parent
        public const string KernelContract = "Kernel";

        // installers of the root container (AddComponent them on kernelRoot and add them to rootContext.Installers,
        // or add ScriptableObjectInstallers): what every scene resolves and what outlives the splash scene
        static partial void ServerRoot(GameObject kernelRoot, SceneContext rootContext);
        static partial void UiRoot(GameObject kernelRoot, SceneContext rootContext);
        static partial void FeaturesRoot(GameObject kernelRoot, SceneContext rootContext);
        static partial void FrameworkRoot(GameObject kernelRoot, SceneContext rootContext);
        static partial void EditorAndMenusRoot(GameObject kernelRoot, SceneContext rootContext);
        // boot tasks between TaskInitLocale and TaskEnterInitialScene (SceneObjects.AddTask<T>(kernelRoot)):
        // TaskInitAnalytics, TaskInitVideoAds
        static partial void FeaturesBootTasks(GameObject kernelRoot);
        // restart tasks before TaskStopKernel (SceneObjects.AddTask<T>(restartManager)): TaskStopWebCallEngine
        static partial void ServerRestartTasks(GameObject restartManager);
        // tasks run when the game comes back from the background within KernelSettings' limits
        // (SceneObjects.AddTask<T>(returnTasks)): TaskRefreshSession
        static partial void FeaturesReturnTasks(GameObject returnTasks);
        // the splash screen and the enter tasks that read it (SplashScreenView.cs)
        static partial void BuildSplashScreen(GameObject enterTasks);

        public static void Build() {
            if(Object.FindObjectOfType<Kernel>() == null) {
                BuildKernelRoot();
            }

            SceneContext context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.ParentContractNames.Add(KernelContract);

            GameObject controllerObject = new GameObject("SplashSceneController");
            SceneController controller = controllerObject.AddComponent<SceneController>();
            GameObject enterTasks = SceneObjects.AddChild(controllerObject, "EnterTasks");
            controller.enterTasks = enterTasks.AddComponent<TaskManager>();
            controller.exitTasks = SceneObjects.AddChild(controllerObject, "ExitTasks").AddComponent<TaskManager>();

            BuildSplashScreen(enterTasks);
        }

        // the kernel root: the root SceneContext with the core installer, the Kernel with its boot tasks and the
        // RestartManager with its restart tasks
        private static void BuildKernelRoot() {
            GameObject kernelRoot = new GameObject("Kernel");
            Object.DontDestroyOnLoad(kernelRoot);

            SceneContext rootContext = kernelRoot.AddComponent<SceneContext>();
            rootContext.ContractNames.Add(KernelContract);

            Kernel kernel = kernelRoot.AddComponent<Kernel>();
            SceneObjects.AddTask<TaskInitLocale>(kernelRoot);
            FeaturesBootTasks(kernelRoot);
            SceneObjects.AddTask<TaskEnterInitialScene>(kernelRoot);

            GameObject restartObject = SceneObjects.AddChild(kernelRoot, "RestartManager");
            RestartManager restartManager = restartObject.AddComponent<RestartManager>();
            ServerRestartTasks(restartObject);
            SceneObjects.AddTask<TaskStopKernel>(restartObject);
            SceneObjects.AddTask<TaskStartKernel>(restartObject);
            GameObject returnTasks = SceneObjects.AddChild(restartObject, "ReturnTasks");
            restartManager.returnTasks = returnTasks.AddComponent<TaskManager>();
            FeaturesReturnTasks(returnTasks);

            KernelInstaller installer = kernelRoot.AddComponent<KernelInstaller>();
            installer.kernel = kernel;
            installer.restartManager = restartManager;
            installer.kernelSettings = Resources.Load<KernelSettings>("KernelSettings");
            installer.gameSettings = Resources.Load<GameSettings>("GameSettings");
            installer.coreServerSettings = Resources.Load<CoreServerSettings>("CoreServerSettings");
            installer.uiSettings = Resources.Load<UISettings>("UISettings");
            rootContext.Installers.Add(installer);

            ServerRoot(kernelRoot, rootContext);
            UiRoot(kernelRoot, rootContext);
            FeaturesRoot(kernelRoot, rootContext);
            FrameworkRoot(kernelRoot, rootContext);
            EditorAndMenusRoot(kernelRoot, rootContext);
        }
    }
}
