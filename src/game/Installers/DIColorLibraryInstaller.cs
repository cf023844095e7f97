/*
 * Publishes the ColorLibrary assigned in the Inspector as the container's IColorLibrary, so every
 * consumer gets that same instance.
 */
using Zaltanix.Core.Game.Utils;
using UnityEngine;
using Zenject;

namespace Zaltanix.Game.Installers
{
    public class DIColorLibraryInstaller : MonoInstaller
    {
        public ColorLibrary colorLibrary;
        public override void InstallBindings()
        {
            Container.Bind<IColorLibrary>().To<ColorLibrary>().FromInstance(colorLibrary).AsSingle();
        }

    }
}
