using System;
using System.Collections.Generic;
using zaltanix.kernel;
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace Host {
    // stands for GameScene.cs (gameplay) while that file waits in Host.csproj's not-yet-built group for the game
    // files it wires: the scene's SceneController with empty task lists and a SceneContext under the root container.
    // Deleted when GameScene.cs builds.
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
