/*
 * Task that, on start, installs its assigned scene context's container as the static one, then
 * completes at once.
 */
using zaltanix.taskmanager;
using UnityEngine;
using Zenject;

namespace zaltanix.injection
{
    public class TaskSetSceneContext: Task
    {
        public SceneContext sceneContext;

        protected override void DoStart()
        {
            InjectionSystem.UpdateContext(sceneContext);
            Complete();
        }
    }
}
