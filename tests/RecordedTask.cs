using System.Collections;
using System.Collections.Generic;
using zaltanix.taskmanager;
using UnityEngine;

namespace Tests {
    // a task that writes its name to a record when it starts and "<name> done" when it completes: at once, after
    // completeAfter seconds of game time (a coroutine), or never (left to the test)
    public class RecordedTask : Task {
        public List<string> record;
        public float completeAfter;
        public bool completeNever;
        public bool setDontRunAgain;

        public static RecordedTask Add(GameObject parent, string name, List<string> record) {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            RecordedTask task = child.AddComponent<RecordedTask>();
            task.record = record;
            return task;
        }

        protected override void DoStart() {
            record.Add(name);
            if(setDontRunAgain) {
                dontRunAgain = true;
            }
            if(completeNever) {
                return;
            }
            if(completeAfter > 0) {
                StartCoroutine(CompleteLater());
            } else {
                Complete();
            }
        }

        public override void Complete() {
            record.Add(name + " done");
            base.Complete();
        }

        private IEnumerator CompleteLater() {
            yield return new WaitForSeconds(completeAfter);
            Complete();
        }
    }
}
