// Stand-in for Zenject (DI container): ScriptableObjectInstaller, an asset whose InstallBindings a context runs.
using System;
using UnityEngine;

namespace Zenject
{
    public class ScriptableObjectInstaller : ScriptableObject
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

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller where TDerived : ScriptableObjectInstaller<TDerived>
    {
    }
}
