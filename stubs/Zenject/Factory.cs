// Stand-in for Zenject (DI container): Factory<...> bases and IFactory; Create builds through the container.
using System;

namespace Zenject
{
    public interface IFactory<TValue>
    {
        TValue Create();
    }

    // The type a factory's Create builds: TValue, or the To<> type of its BindFactory statement.
    internal interface IFactoryConcreteType
    {
        Type ConcreteType { set; }
    }

    public abstract class FactoryBase<TValue> : IFactoryConcreteType
    {
        [Inject] private DiContainer _container;

        private Type _concreteType = typeof(TValue);

        Type IFactoryConcreteType.ConcreteType
        {
            set { _concreteType = value; }
        }

        // Arguments go to constructor parameters (then members) by type.
        protected TValue CreateInternal(params TypeValuePair[] args)
        {
            return (TValue)_container.InstantiateInternal(_concreteType, args, null);
        }
    }

    public class Factory<TValue> : FactoryBase<TValue>, IFactory<TValue>
    {
        public virtual TValue Create()
        {
            return CreateInternal();
        }
    }

    public class Factory<TParam1, TValue> : FactoryBase<TValue>
    {
        public virtual TValue Create(TParam1 param1)
        {
            return CreateInternal(new TypeValuePair(typeof(TParam1), param1));
        }
    }

    public class Factory<TParam1, TParam2, TValue> : FactoryBase<TValue>
    {
        public virtual TValue Create(TParam1 param1, TParam2 param2)
        {
            return CreateInternal(new TypeValuePair(typeof(TParam1), param1), new TypeValuePair(typeof(TParam2), param2));
        }
    }

    public struct TypeValuePair
    {
        public readonly Type Type;
        public readonly object Value;

        public TypeValuePair(Type type, object value)
        {
            Type = type;
            Value = value;
        }
    }
}
