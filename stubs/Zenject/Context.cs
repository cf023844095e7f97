// Stand-in for Zenject (DI container): Context, the base of SceneContext and ProjectContext (install, inject, lifecycle).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public abstract class Context : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();

        private List<ITickable> _tickables = new List<ITickable>();
        private List<IDisposable> _disposables = new List<IDisposable>();

        public DiContainer Container { get; private set; }

        // Builds the container under parent, installs, injects the given behaviours (each once),
        // builds the NonLazy bindings and initializes every IInitializable bound here.
        protected void Run(DiContainer parent, IEnumerable<MonoBehaviour> injectables)
        {
            var toInject = injectables.ToList();
            Container = new DiContainer(parent);
            foreach (var installer in Installers.Where(i => i != null))
            {
                installer.InstallContainer = Container;
                installer.InstallBindings();
            }
            foreach (var installer in ScriptableObjectInstallers.Where(i => i != null))
            {
                installer.InstallContainer = Container;
                installer.InstallBindings();
            }
            foreach (var behaviour in toInject)
                Container.QueueForInject(behaviour);
            Container.FlushInjectQueue();
            Container.ResolveNonLazy();
            var initializables = Container.ResolveLocalAll<IInitializable>();
            _tickables = Container.ResolveLocalAll<ITickable>();
            _disposables = Container.ResolveLocalAll<IDisposable>();
            foreach (var initializable in initializables)
                initializable.Initialize();
        }

        private void Update()
        {
            foreach (var tickable in _tickables)
                tickable.Tick();
        }

        // Destroyed with its object, or with its scene when that unloads.
        private void OnDestroy()
        {
            var disposables = _disposables;
            _disposables = new List<IDisposable>();
            _tickables = new List<ITickable>();
            foreach (var disposable in disposables)
                disposable.Dispose();
        }
    }
}
