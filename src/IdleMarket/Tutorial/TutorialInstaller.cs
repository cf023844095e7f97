/*
 * Zenject installer asset that registers the tutorial settings, TutorialSystem and TutorialEvents
 * as single instances.
 */
using UnityEngine;
using Zenject;

namespace Zaltanix.IdleMarket.Tutorial
{
    [CreateAssetMenu(menuName = "Installers/Tutorial Settings", fileName = "Tutorial Settings")]
    public class TutorialInstaller : ScriptableObjectInstaller<TutorialInstaller>
    {
        #region Components

        [SerializeField]
        private TutorialSystem.Settings _settings;

        #endregion Components

        #region Installer

        public override void InstallBindings()
        {
            Container.Bind<TutorialSystem.Settings>().FromInstance(_settings).AsSingle();
            Container.BindAllInterfacesAndSelf<TutorialSystem>().AsSingle();
            // NonLazy creates TutorialEvents when the container is built, so its bus subscriptions
            // exist even though nothing requests it.
            Container.Bind<TutorialEvents>().AsSingle().NonLazy();
        }

        #endregion Installer

    }//class
}//namespace
