/*
 * Exposes one eagerly created RankingController both as itself and, through FromResolve, as
 * IRankingController.
 */
using zaltanix.ranking;
using Zenject;

namespace Zaltanix.Game
{
    public class DIRankingInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IRankingController>().To<RankingController>().FromResolve();
            Container.Bind<RankingController>().AsSingle().NonLazy();
        }
    }
}
