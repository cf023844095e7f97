/*
 * Adds the server side of the splash setup. ServerRoot builds child objects of the kernel root for
 * the server client, game data, user, chat and ranking, sets each installer's fields to components
 * on those objects and appends the installers to the root SceneContext. The other two methods add
 * the web-call engine stop to the restart manager and the enter tasks, which receive the splash
 * screen.
 */
using zaltanix.buildings;
using zaltanix.core.game.chat;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.downloader;
using zaltanix.coreserver.engine;
using zaltanix.game;
using zaltanix.game.ui;
using zaltanix.kernel;
using Zaltanix.Core.Analytics;
using Zaltanix.Core.Game;
using Zaltanix.Game;
using Zaltanix.IdleMarket.Model;
using Zaltanix.IdleMarket.Saves;
using Zaltanix.IdleMarket.Tasks;
using UnityEngine;
using Zenject;

namespace Host {
    // the part of the splash scene with the game server's client, the static and dynamic data and
    // what the login fills (user, chat, ranking) in the root container; the web-call engine's stop in the restart
    // list; and the splash enter tasks from the login to the splash screen's refresh
    public static partial class SplashScene {
        static partial void ServerRoot(GameObject kernelRoot, SceneContext rootContext) {
            GameObject server = SceneObjects.AddChild(kernelRoot, "CoreServer");
            // The web-call engine, downloader and server time controller sit on the same
            // CoreServer object as their installer, which receives them through its fields.
            DICoreServerInstaller coreServerInstaller = server.AddComponent<DICoreServerInstaller>();
            coreServerInstaller.webCallEngine = server.AddComponent<WebCallJsonEngine>();
            coreServerInstaller.genericDownloader = server.AddComponent<GenericDownloader>();
            coreServerInstaller.serverTimeController = server.AddComponent<ServerTimeController>();
            rootContext.Installers.Add(coreServerInstaller);
            // DebugSettings is loaded from Resources as a ScriptableObject, so it goes into the
            // scriptable object installer list instead of the component installers.
            rootContext.ScriptableObjectInstallers.Add(Resources.Load<DebugSettings>("DebugSettings"));

            GameObject data = SceneObjects.AddChild(kernelRoot, "GameData");
            DiMarketDataInstaller dataInstaller = data.AddComponent<DiMarketDataInstaller>();
            dataInstaller.saveSystem = data.AddComponent<SaveSystem>();
            rootContext.Installers.Add(dataInstaller);

            GameObject user = SceneObjects.AddChild(kernelRoot, "UserController");
            DIUserControllerInstaller userInstaller = user.AddComponent<DIUserControllerInstaller>();
            userInstaller.userController = user.AddComponent<UserController>();
            // The user view is a child of the user object and is set as the controller's initial
            // view before the installer is registered.
            userInstaller.userController.InitialView = SceneObjects.AddChild(user, "UserView").AddComponent<UserView>();
            rootContext.Installers.Add(userInstaller);
            // the user controller converts resources through the building system
            rootContext.Installers.Add(user.AddComponent<DIBuildingInstaller>());

            GameObject chat = SceneObjects.AddChild(kernelRoot, "Chat");
            DIChatInstaller chatInstaller = chat.AddComponent<DIChatInstaller>();
            // Unlike the other settings, the chat settings are created at runtime rather than
            // loaded, so they hold the type's default values.
            chatInstaller.chatSettings = ScriptableObject.CreateInstance<ChatSettings>();
            chatInstaller.chatController = chat.AddComponent<ChatController>();
            rootContext.Installers.Add(chatInstaller);

            rootContext.Installers.Add(kernelRoot.AddComponent<DIRankingInstaller>());
        }

        static partial void ServerRestartTasks(GameObject restartManager) {
            SceneObjects.AddTask<TaskStopWebCallEngine>(restartManager);
        }

        static partial void ServerSplashTasks(GameObject enterTasks, SplashScreen splashScreen) {
            // The enter tasks are added to the enterTasks object one after another, from
            // authentication to the splash screen refresh, so TaskLoadSave comes before
            // TaskInitWarehouses and the user info task.
            SceneObjects.AddTask<TaskAuthenticate>(enterTasks);
            SceneObjects.AddTask<TaskInitRegionChat>(enterTasks);
            SceneObjects.AddTask<TaskLoginOrRegister>(enterTasks);
            SceneObjects.AddTask<TaskInjectStaticModels>(enterTasks);
            SceneObjects.AddTask<TaskTrackAppLaunch>(enterTasks);
            SceneObjects.AddTask<TaskLoadSave>(enterTasks);
            SceneObjects.AddTask<TaskInitWarehouses>(enterTasks);
            // TaskInitUserInfo gets the splash screen through Inspector.Set with the name
            // _splashScreen, while the refresh task takes it through its public field.
            Inspector.Set(SceneObjects.AddTask<TaskInitUserInfo>(enterTasks), "_splashScreen", splashScreen);
            TaskRefreshSplashScreen refreshSplashScreen = SceneObjects.AddTask<TaskRefreshSplashScreen>(enterTasks);
            refreshSplashScreen.splashScreen = splashScreen;
            // The new-version popup is built under the splash screen's object and handed to the
            // refresh task the same way.
            Inspector.Set(refreshSplashScreen, "_newVersionPopup", GameSceneUI.BuildNewVersionPopup(splashScreen.gameObject));
        }
    }
}
