/*
 * Binds the funnel settings asset and a singleton FunnelSystem in the container, and maps the
 * local player's funnel number to a name from those settings.
 */
using UnityEngine;
using Zenject;
using zaltanix.corebase.user;

namespace Zaltanix.Core.Game.Funnel
{
    [CreateAssetMenu(fileName = "FunnelSettingsInstaller", menuName = "Installers/FunnelSettingsInstaller")]
    public class FunnelSystemInstaller : ScriptableObjectInstaller<FunnelSystemInstaller>
    {
        [SerializeField]
        private FunnelSettings _settings;

        public override void InstallBindings()
        {
            Container.BindInstance(_settings).AsSingle();
            Container.BindAllInterfacesAndSelf<FunnelSystem>().To<FunnelSystem>().AsSingle();
        }
    }

    public class FunnelSystem : IFunnelSystem
    {
        public bool HasFunnel
        {
            // A funnel counts only when the index falls within the names array. Example: with
            // three names, 2 is valid but -1 and 3 are not.
            get { return _userModel.funnel > -1 && _userModel.funnel < _settings.funnelNames.Length; }
        }

        public string FunnelId
        {
            get
            {
                // An out-of-range index gives an empty string instead of an array exception.
                if (!HasFunnel)
                    return string.Empty;

                return _settings.funnelNames[_userModel.funnel];
            }
        }

        private readonly FunnelSettings _settings;
        private readonly UserModel _userModel;

        public FunnelSystem(FunnelSettings settings, [Inject(Id = "localplayer")] UserModel userModel)
        {
            _settings = settings;
            _userModel = userModel;
        }
    }
}
