using System;
using System.Collections.Generic;
using zaltanix.kernel;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace Host {
    // builds the game scene "Market - Game" (KernelSettings id 1, loaded additively from the splash). The game's
    // objects come with the gameplay area; until then it holds its SceneController, whose enter and exit tasks
    // are empty, and a SceneContext under the kernel's root container.
    public static class GameScene {
        public const string Name = "Market - Game";

        // adds this scene's builder, and those of the scenes the game loads by name
        public static void Register(Dictionary<string, Action> builders) {
            builders[Name] = Build;
        }

        public static void Build() {
            SceneContext context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.ParentContractNames.Add(SplashScene.KernelContract);

            GameObject controllerObject = new GameObject("GameSceneController");
            SceneController controller = controllerObject.AddComponent<SceneController>();
            controller.enterTasks = SceneObjects.AddChild(controllerObject, "EnterTasks").AddComponent<TaskManager>();
            controller.exitTasks = SceneObjects.AddChild(controllerObject, "ExitTasks").AddComponent<TaskManager>();
        }
    }
}
