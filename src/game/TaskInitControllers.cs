using zaltanix.taskmanager;
using Zaltanix.Frameworks.MVC;
using Zenject;

namespace zaltanix.game
{
    /// <summary>
    /// Initializer commands are temporal and its processed on the game startup.
    /// 
    /// It is marked to not run again when finished.
    /// </summary>
    public class TaskInitControllers : Task
    {
        [Inject]
        PooledByTypeController pooledByTypeController;
        
        protected override void DoStart()
        {
            dontRunAgain = true;

            pooledByTypeController.Initialize();
            
            Complete();
        }
    }
    

}
