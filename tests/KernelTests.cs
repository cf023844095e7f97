/*
 * Boots the game through BootedGame and checks the kernel's scene flow against the log BootedGame
 * collects and against the scene manager. The boot tasks run from TaskInitLocale to
 * TaskEnterInitialScene before Splash is entered. EnterScene runs the current scene's exit tasks
 * before it loads and enters the new scene. A restart repeats the boot with the same kernel. Each
 * test owns its game in a using block, and game time moves only through game.Wait, so a test can
 * look at the state between the steps of a scene change.
 */
using System.Collections.Generic;
using System.Linq;
using zaltanix.kernel;
using zaltanix.taskmanager;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests {
    public class KernelTests {
        [Fact]
        public void BootRunsTheKernelBootTasksInOrderAndEntersTheInitialScene() {
            using(BootedGame game = new BootedGame()) {
                game.Wait(1);

                // Only the lines the kernel writes for its tasks are kept, in the order they were
                // written, so First and Last are the first and last boot tasks that ran.
                List<string> bootTasks = game.log.Where(line => line.StartsWith("Kernel: Task")).ToList();
                Assert.Equal("Kernel: TaskInitLocale", bootTasks.First());
                Assert.Equal("Kernel: TaskEnterInitialScene", bootTasks.Last());
                // IndexOf returns -1 for a missing line, so if the Splash entry is absent or
                // logged before the task that triggers it, the comparison fails.
                int enterInitial = game.log.IndexOf("Kernel: TaskEnterInitialScene");
                Assert.True(game.log.IndexOf("Kernel: entering scene Splash") > enterInitial);
                Assert.True(SceneManager.GetSceneByName("Splash").isLoaded);
            }
        }

        [Fact]
        public void EnterSceneRunsTheExitTasksOfTheCurrentSceneThenLoadsAndEntersTheNewOne() {
            using(BootedGame game = new BootedGame()) {
                Kernel kernel = game.kernel;
                List<string> record = new List<string>();
                // The exit task completes after half a second, so right after EnterScene only its
                // start is recorded, and the load of the new scene waits for game time.
                RecordedTask.Add(kernel.currentScene.sceneController.exitTasks.gameObject, "Exit splash", record).completeAfter = 0.5f;
                // The registered builder creates the object named by the model's
                // sceneControllerName, with one enter task that completes after one second.
                Engine.RegisterScene("Test Scene", () => {
                    GameObject controllerObject = new GameObject("TestSceneController");
                    SceneController controller = controllerObject.AddComponent<SceneController>();
                    GameObject enterTasks = new GameObject("EnterTasks");
                    enterTasks.transform.SetParent(controllerObject.transform, false);
                    controller.enterTasks = enterTasks.AddComponent<TaskManager>();
                    RecordedTask.Add(enterTasks, "Enter test", record).completeAfter = 1;
                });
                SceneModel testScene = new SceneModel { sceneName = "Test Scene", id = 9, sceneControllerName = "TestSceneController", loadType = SceneModel.LOAD_TYPE.ADDITIVE_ASYNC };

                kernel.EnterScene(testScene);
                // Right after the call only the exit has started: the kernel is in the middle of
                // the change and the new scene is not loaded yet.
                Assert.True(kernel.changingMainScene);
                Assert.Equal(new[] { "Exit splash" }, record);
                Assert.False(SceneManager.GetSceneByName("Test Scene").isLoaded);

                // One second covers the 0.5 s exit and the additive async load. The enter task has
                // started, but its one-second completion is still pending, so changingMainScene
                // stays true.
                game.Wait(1);
                Assert.Equal(new[] { "Exit splash", "Exit splash done", "Enter test" }, record);
                Assert.True(SceneManager.GetSceneByName("Test Scene").isLoaded);
                Assert.Same(testScene, kernel.currentScene);
                Assert.True(kernel.changingMainScene);

                // After another second the enter task completes, and that ends the scene change.
                game.Wait(1);
                Assert.Equal(new[] { "Exit splash", "Exit splash done", "Enter test", "Enter test done" }, record);
                Assert.False(kernel.changingMainScene);
            }
        }

        [Fact]
        public void RestartRunsTheBootAgainWithTheSameKernel() {
            using(BootedGame game = new BootedGame()) {
                // Two seconds let the boot reach the running game before the restart.
                game.Wait(2);
                // the game runs: TaskShowWelcomeBackMenu unloaded the splash scene (build index 0)
                Assert.False(SceneManager.GetSceneByName("Splash").isLoaded);
                Kernel kernel = game.kernel;
                // LogFrom reads only the lines written after this position.
                int restartAt = game.log.Count;

                Object.FindObjectOfType<RestartManager>().Restart();
                game.Wait(1);

                List<string> afterRestart = game.LogFrom(restartAt);
                // TaskInitLocale is not logged again, yet Splash is still entered after
                // TaskEnterInitialScene.
                Assert.DoesNotContain("Kernel: TaskInitLocale", afterRestart);
                Assert.True(afterRestart.IndexOf("Kernel: entering scene Splash") > afterRestart.IndexOf("Kernel: TaskEnterInitialScene"));
                Assert.True(SceneManager.GetSceneByName("Splash").isLoaded);
                // Single throws unless exactly one Kernel exists, so this also checks that the
                // restart created no second kernel.
                Assert.Same(kernel, Object.FindObjectsOfType<Kernel>().Single());
            }
        }
    }
}
