// Stand-in for Zenject (DI container): MonoInstaller, a MonoBehaviour whose InstallBindings a context runs.
using System;
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        internal DiContainer InstallContainer;

        protected DiContainer Container
        {
            get { return InstallContainer; }
        }

        public virtual void InstallBindings()
        {
            throw new NotImplementedException();
        }
    }

    public class MonoInstaller<TDerived> : MonoInstaller where TDerived : MonoInstaller<TDerived>
    {
    }
}
