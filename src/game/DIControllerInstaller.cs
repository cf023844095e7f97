/*
 * Hands the PooledByTypeController set in this installer's public field, assigned in the scene, to
 * anything that injects that type.
 */
using Zaltanix.Frameworks.MVC;
using UnityEngine;
using Zenject;

namespace zaltanix.game
{
    public class DIControllerInstaller : MonoInstaller<DIControllerInstaller>
    {
        public PooledByTypeController pooledByTypeController;
        
        public override void InstallBindings()
        {
            Container.Bind<PooledByTypeController>().FromInstance(pooledByTypeController);
        }
    }
}
