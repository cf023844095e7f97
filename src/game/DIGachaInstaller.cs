/*
 * Binds GachaSpinSystem as a Zenject singleton, so every injection from this container shares one
 * instance.
 */
using zaltanix.gacha;
using UnityEngine;
using Zenject;

namespace zaltanix.game {
    public class DIGachaInstaller : MonoInstaller<DIGachaInstaller> {
        public override void InstallBindings() {
            Container.Bind<GachaSpinSystem>().AsSingle();
        }
    }
}
