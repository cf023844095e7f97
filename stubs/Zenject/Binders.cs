// Stand-in for Zenject (DI container): the fluent binders returned by Bind, BindInstance and BindFactory.
using System;
using System.Collections.Generic;

namespace Zenject
{
    internal enum BindingSource { New, Instance, Resolve, Method, Factory }

    internal enum BindingScope { Transient, Single, Cached }

    // One bind statement: its contracts share the scope, the id and the way the instance is made.
    internal sealed class Binding
    {
        internal DiContainer Container;
        internal List<Type> Contracts;
        internal object Id;
        internal Type ConcreteType;
        internal BindingSource Source = BindingSource.New;
        internal BindingScope Scope = BindingScope.Transient;
        internal object Instance;
        internal object ResolveId;
        internal Func<InjectContext, object> Method;
        internal bool NonLazy;
        internal Type FactoryType;
        internal Type WhenInjectedInto;
        internal bool HasCached;
        internal object Cached;
        internal bool Resolving;
    }

    public class ConcreteIdBinder
    {
        internal readonly Binding Binding;

        internal ConcreteIdBinder(Binding binding)
        {
            Binding = binding;
        }

        public ConcreteIdBinder WithId(object id)
        {
            Binding.Id = id;
            return this;
        }

        public ConcreteIdBinder To<TConcrete>()
        {
            Binding.ConcreteType = typeof(TConcrete);
            return this;
        }

        public ConcreteIdBinder FromInstance(object instance)
        {
            Binding.Source = BindingSource.Instance;
            Binding.Instance = instance;
            Binding.Container.QueueForInject(instance);
            return this;
        }

        // Resolves the To<> type with the given id (none by default) each time.
        public ConcreteIdBinder FromResolve(object id = null)
        {
            Binding.Source = BindingSource.Resolve;
            Binding.ResolveId = id;
            return this;
        }

        // Calls the method each time (once with AsSingle or AsCached), with the container that resolves.
        public ConcreteIdBinder FromMethod<TConcrete>(Func<InjectContext, TConcrete> method)
        {
            Binding.Source = BindingSource.Method;
            Binding.Method = context => method(context);
            return this;
        }

        // One instance per concrete type in the container, shared by every AsSingle binding and id.
        public ConcreteIdBinder AsSingle()
        {
            Binding.Scope = BindingScope.Single;
            return this;
        }

        public ConcreteIdBinder AsTransient()
        {
            Binding.Scope = BindingScope.Transient;
            return this;
        }

        // One instance for this bind statement.
        public ConcreteIdBinder AsCached()
        {
            Binding.Scope = BindingScope.Cached;
            return this;
        }

        // Matches only while injecting into T (or a subclass); a matching conditional binding wins over the others.
        public ConcreteIdBinder WhenInjectedInto<T>()
        {
            Binding.WhenInjectedInto = typeof(T);
            return this;
        }

        public void NonLazy()
        {
            Binding.NonLazy = true;
        }
    }

    public class FactoryBinder<TContract>
    {
        internal readonly Binding Binding;

        internal FactoryBinder(Binding binding)
        {
            Binding = binding;
        }

        public FactoryBinder<TContract> To<TConcrete>() where TConcrete : TContract
        {
            Binding.ConcreteType = typeof(TConcrete);
            return this;
        }

        public void NonLazy()
        {
            Binding.NonLazy = true;
        }
    }
}
