/*
 * Base task whose real work runs only on the first start. After Complete has been called once,
 * every later start completes straight away and does not call DoStartCache again.
 */
using zaltanix.taskmanager;

namespace zaltanix.kernel {
    public class TaskCacheable : Task {
        protected bool alreadyCompleted = false;

        /// <summary>
        /// Subclasses override DoStartCache, not DoStart, and must call Complete when their work is
        /// done.
        /// </summary>
        protected override void DoStart() {
            base.DoStart();

            if(alreadyCompleted) {
                base.Complete();
            } else {
                DoStartCache();
            }
        }

        // extender por el codigo que realiza realmente la tarea
        protected virtual void DoStartCache() {
        }


        override public void Complete() {
            alreadyCompleted = true;
            base.Complete();
        }
    }
}
