using DoozyUI;
using TMPro;
using zaltanix.game.ui;
using UnityEngine;
using UnityEngine.UI;

namespace Host {
    // the splash screen: the splash scene's loading screen (the DoozyUI element KernelSettings names) with the
    // objects that it and the splash enter tasks read
    public static partial class SplashScene {
        // the splash enter tasks in order (SceneObjects.AddTask<T>(enterTasks)), those that read the splash screen
        // included: TaskAuthenticate, TaskLoginOrRegister, …, TaskRefreshSplashScreen
        static partial void ServerSplashTasks(GameObject enterTasks, SplashScreen splashScreen);

        static partial void BuildSplashScreen(GameObject enterTasks) {
            GameObject screen = new GameObject("SplashScreen");
            screen.AddComponent<Canvas>();
            screen.AddComponent<UIElement>().elementName = "SplashScreen";
            SplashScreen splashScreen = screen.AddComponent<SplashScreen>();
            splashScreen.canvasGroup = screen.AddComponent<CanvasGroup>();

            splashScreen.UI = SceneObjects.AddChild(screen, "UI");
            splashScreen.progressBar = SceneObjects.AddChild(splashScreen.UI, "ProgressBar").AddComponent<Slider>();
            splashScreen.downloadingText = SceneObjects.AddChild(splashScreen.UI, "DownloadingText").AddComponent<TextMeshProUGUI>();
            Inspector.Set(splashScreen, "_versionLabel", SceneObjects.AddChild(splashScreen.UI, "VersionLabel").AddComponent<TextMeshProUGUI>());
            Inspector.Set(splashScreen, "_userIDLabel", SceneObjects.AddChild(splashScreen.UI, "UserIdLabel").AddComponent<TextMeshProUGUI>());
            splashScreen.enterButton = SceneObjects.AddChild(splashScreen.UI, "EnterButton").AddComponent<Button>();
            splashScreen.enterButton.onClick.AddListener(splashScreen.OnEnterButtonClick);

            splashScreen.popupError = SceneObjects.AddChild(screen, "PopupError");
            splashScreen.popupErrorText = SceneObjects.AddChild(splashScreen.popupError, "ErrorText").AddComponent<TextMeshProUGUI>();

            ServerSplashTasks(enterTasks, splashScreen);
        }
    }
}
