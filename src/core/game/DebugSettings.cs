/*
 * Zenject installer asset, created from the editor menu, that binds its web call engine settings
 * and assertion system settings into the container so they can be injected elsewhere.
 */
using UnityEngine;
using Zenject;
using Zaltanix.Core.Game.Server.Engine;
using Zaltanix.Frameworks.Assertion.Systems;

namespace Zaltanix.Core.Game
{
    [CreateAssetMenu(fileName ="DebugSettings", menuName = "Installers/Debug Settings")]
    public class DebugSettings : ScriptableObjectInstaller
    {
        public WebCallJsonEngineSettings WebCallEngineSettings;
        public AssertionSystemSettings AssertionSystem;
        public override void InstallBindings()
        {
            Container.BindInstance(WebCallEngineSettings);
            Container.BindInstance(AssertionSystem);
        }
    }
}
