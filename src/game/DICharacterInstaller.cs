/*
 * Binds characters for injection: Character and CharacterFactory are created anew for each
 * request, while one shared CharacterWarehouse serves every request for a character warehouse.
 */
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;
using UnityEngine;
using Zenject;

namespace zaltanix.game
{
    public class DICharacterInstaller : MonoInstaller<DICharacterInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<Character>();
            Container.Bind<ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>>().To<CharacterFactory>();
            Container.Bind<IWarehouse<Character>>().To<CharacterWarehouse>().AsSingle();
        }
    }
}
