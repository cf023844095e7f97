using System.Collections.Generic;
using zaltanix.taskmanager;
using UnityEngine;
using Xunit;

namespace Tests {
    public class TaskManagerTests {
        [Fact]
        public void StopTasksAbortsAndStartTasksBeginsAgainSkippingTasksDoneForGood() {
            using(BootedGame game = new BootedGame()) {
                List<string> record = new List<string>();
                GameObject managerObject = new GameObject("Tasks");
                // beside the Kernel: the running game unloads the splash scene, where a new object would go
                Object.DontDestroyOnLoad(managerObject);
                TaskManager manager = managerObject.AddComponent<TaskManager>();
                RecordedTask once = RecordedTask.Add(managerObject, "Once", record);
                once.setDontRunAgain = true;
                RecordedTask waiting = RecordedTask.Add(managerObject, "Waiting", record);
                waiting.completeAfter = 1;
                waiting.setDontRunAgain = true;
                RecordedTask callback = RecordedTask.Add(managerObject, "Callback", record);
                callback.completeNever = true;
                RecordedTask.Add(managerObject, "Last", record);

                manager.StartTasks();
                manager.StopTasks();
                game.Wait(2);
                // the stopped task's coroutine ended: it never completed and the next task never started
                Assert.Equal(new[] { "Once", "Once done", "Waiting" }, record);
                Assert.False(manager.bootCompleted);

                record.Clear();
                manager.StartTasks();
                game.Wait(2);
                // Once completed with dontRunAgain; Waiting set it too but never completed, so it runs again
                Assert.Equal(new[] { "Waiting", "Waiting done", "Callback" }, record);

                // a callback that arrives after StopTasks does not start the next task
                manager.StopTasks();
                callback.Complete();
                game.Wait(1);
                Assert.DoesNotContain("Last", record);
                Assert.False(manager.bootCompleted);
            }
        }
    }
}
