/*
 * Task that completes after secondsToWait seconds, counted in scaled game time by a coroutine on
 * this component.
 */
using zaltanix.taskmanager;
using Zenject;
using System.Collections;
using UnityEngine;


namespace zaltanix.kernel {
    public class TaskWait : Task {
        public float secondsToWait = 0;
        protected override void DoStart() {
            StartCoroutine(Wait());
        }

        private IEnumerator Wait() {
            yield return new WaitForSeconds(secondsToWait);
            Complete();
        }
    }

}
