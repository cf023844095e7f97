using zaltanix.game;
using zaltanix.gameeditor;
using zaltanix.inapp;
using zaltanix.ui;
using Zaltanix.Frameworks.CombatLog.Installers;
using UnityEngine;
using Zenject;

namespace Host {
    // the part of the kernel root with the game editor (the debug overlay, drawn with the immediate-mode
    // GUI) and the register of its menus; the framework's menu stack (MenuController, MenuProvider and the container
    // its menus move into); the in-game purchases, the characters (their warehouse and factory) and the combat log
    public static partial class SplashScene {
        static partial void EditorAndMenusRoot(GameObject kernelRoot, SceneContext rootContext) {
            GameObject gameEditor = SceneObjects.AddChild(kernelRoot, "GameEditor");
            gameEditor.AddComponent<GameEditor>().settings = Resources.Load<GameEditorSettings>("GameEditorSettings");
            gameEditor.AddComponent<GameEditorRegister>();

            GameObject menus = SceneObjects.AddChild(kernelRoot, "Menus");
            DIMenusInstaller menusInstaller = menus.AddComponent<DIMenusInstaller>();
            menusInstaller.menuController = menus.AddComponent<MenuController>();
            menusInstaller.menuProvider = menus.AddComponent<MenuProvider>();
            menusInstaller.menuProvider.uiContainer = SceneObjects.AddChild(menus, "MenuContainer").AddComponent<Canvas>().transform;
            rootContext.Installers.Add(menusInstaller);

            rootContext.Installers.Add(kernelRoot.AddComponent<DIInGameInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DICharacterInstaller>());
            rootContext.Installers.Add(kernelRoot.AddComponent<DiCombatLogInstaller>());
        }
    }
}
