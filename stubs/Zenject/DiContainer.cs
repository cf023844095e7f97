// Stand-in for Zenject (DI container): DiContainer (bindings, resolve, instantiate, inject, parent containers).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public partial class DiContainer
    {
        private readonly DiContainer _parent;
        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly Dictionary<Type, List<Binding>> _bindingsByContract = new Dictionary<Type, List<Binding>>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();
        private readonly HashSet<Type> _underConstruction = new HashSet<Type>();
        private readonly List<object> _injectQueue = new List<object>();
        private readonly HashSet<object> _toInject = new HashSet<object>(ReferenceEqualityComparer.Instance);

        public DiContainer(DiContainer parent)
        {
            _parent = parent;
            var self = AddBinding(new[] { typeof(DiContainer) }, typeof(DiContainer));
            self.Source = BindingSource.Instance;
            self.Instance = this;
        }

        #region Binding

        public ConcreteIdBinder Bind<TContract>()
        {
            return new ConcreteIdBinder(AddBinding(new[] { typeof(TContract) }, typeof(TContract)));
        }

        public ConcreteIdBinder BindAllInterfacesAndSelf<T>()
        {
            return new ConcreteIdBinder(AddBinding(typeof(T).GetInterfaces().Concat(new[] { typeof(T) }), typeof(T)));
        }

        public ConcreteIdBinder BindAllInterfaces<T>()
        {
            return new ConcreteIdBinder(AddBinding(typeof(T).GetInterfaces(), typeof(T)));
        }

        public ConcreteIdBinder BindInstance<TContract>(TContract instance)
        {
            return Bind<TContract>().FromInstance(instance);
        }

        public FactoryBinder<TContract> BindFactory<TContract, TFactory>() where TFactory : Factory<TContract>
        {
            return BindFactoryInternal<TContract, TFactory>();
        }

        public FactoryBinder<TContract> BindFactory<TParam1, TContract, TFactory>() where TFactory : Factory<TParam1, TContract>
        {
            return BindFactoryInternal<TContract, TFactory>();
        }

        public FactoryBinder<TContract> BindFactory<TParam1, TParam2, TContract, TFactory>()
            where TFactory : Factory<TParam1, TParam2, TContract>
        {
            return BindFactoryInternal<TContract, TFactory>();
        }

        private FactoryBinder<TContract> BindFactoryInternal<TContract, TFactory>() where TFactory : FactoryBase<TContract>
        {
            var binding = AddBinding(new[] { typeof(TFactory) }, typeof(TContract));
            binding.Source = BindingSource.Factory;
            binding.FactoryType = typeof(TFactory);
            return new FactoryBinder<TContract>(binding);
        }

        private Binding AddBinding(IEnumerable<Type> contracts, Type concreteType)
        {
            var binding = new Binding { Container = this, Contracts = contracts.ToList(), ConcreteType = concreteType };
            _bindings.Add(binding);
            foreach (var contract in binding.Contracts)
            {
                if (!_bindingsByContract.TryGetValue(contract, out var list))
                    _bindingsByContract[contract] = list = new List<Binding>();
                list.Add(binding);
            }
            return binding;
        }

        #endregion

        #region Resolve

        public TContract Resolve<TContract>()
        {
            return (TContract)ResolveInternal(typeof(TContract), null, false, null);
        }

        public TContract Resolve<TContract>(object id)
        {
            return (TContract)ResolveInternal(typeof(TContract), id, false, null);
        }

        public TContract ResolveId<TContract>(object id)
        {
            return (TContract)ResolveInternal(typeof(TContract), id, false, null);
        }

        // This container first; a parent only when this one has no binding for the contract and id.
        internal object ResolveInternal(Type contract, object id, bool optional, Type whileBuilding, DiContainer requester = null)
        {
            for (var container = this; container != null; container = container._parent)
            {
                var matches = container.LocalBindings(contract, id, whileBuilding).ToList();
                if (matches.Count > 1 && matches.Any(b => b.WhenInjectedInto != null))
                    matches = matches.Where(b => b.WhenInjectedInto != null).ToList();
                if (matches.Count > 1)
                    throw new ZenjectException($"Found multiple matches when resolving type '{contract}'{IdText(id)}{BuildingText(whileBuilding)}");
                if (matches.Count == 1)
                    return container.GetInstance(matches[0], requester ?? this);
            }
            if (optional)
                return contract.IsValueType ? Activator.CreateInstance(contract) : null;
            throw new ZenjectException($"Unable to resolve type '{contract}'{IdText(id)}{BuildingText(whileBuilding)}");
        }

        private IEnumerable<Binding> LocalBindings(Type contract, object id, Type injectedInto)
        {
            return _bindingsByContract.TryGetValue(contract, out var list)
                ? list.Where(b => Equals(b.Id, id) && (b.WhenInjectedInto == null
                    || injectedInto != null && b.WhenInjectedInto.IsAssignableFrom(injectedInto)))
                : Enumerable.Empty<Binding>();
        }

        // Every instance bound locally to the contract with no id, each once, in bind order (lifecycle lists).
        internal List<T> ResolveLocalAll<T>()
        {
            var result = new List<T>();
            foreach (var binding in LocalBindings(typeof(T), null, null).ToList())
            {
                var instance = GetInstance(binding, this);
                if (instance != null && !result.Any(x => ReferenceEquals(x, instance)))
                    result.Add((T)instance);
            }
            return result;
        }

        // Every instance bound to the contract with no id, here and then in the parents.
        public List<TContract> ResolveAll<TContract>()
        {
            var all = ResolveLocalAll<TContract>();
            if (_parent != null)
                all.AddRange(_parent.ResolveAll<TContract>());
            return all;
        }

        // Builds every NonLazy binding.
        internal void ResolveNonLazy()
        {
            foreach (var binding in _bindings.Where(b => b.NonLazy).ToList())
                GetInstance(binding, this);
        }

        // requester: the container the resolve started in (a FromMethod binding gets it).
        private object GetInstance(Binding binding, DiContainer requester)
        {
            switch (binding.Source)
            {
                case BindingSource.Instance:
                    LazyInject(binding.Instance);
                    return binding.Instance;
                case BindingSource.Resolve:
                    if (binding.Resolving)
                        throw new ZenjectException($"Circular dependency: FromResolve of '{binding.ConcreteType}'{IdText(binding.ResolveId)} resolves to itself");
                    binding.Resolving = true;
                    try
                    {
                        return ResolveInternal(binding.ConcreteType, binding.ResolveId, false, null, requester);
                    }
                    finally
                    {
                        binding.Resolving = false;
                    }
                case BindingSource.Factory:
                    if (!binding.HasCached)
                        InstantiateInternal(binding.FactoryType, null, factory =>
                        {
                            ((IFactoryConcreteType)factory).ConcreteType = binding.ConcreteType;
                            binding.Cached = factory;
                            binding.HasCached = true;
                        });
                    return binding.Cached;
                case BindingSource.Method:
                    if (binding.Scope == BindingScope.Transient)
                        return binding.Method(new InjectContext(requester));
                    if (!binding.HasCached)
                    {
                        binding.Cached = binding.Method(new InjectContext(requester));
                        binding.HasCached = true;
                    }
                    return binding.Cached;
            }
            switch (binding.Scope)
            {
                case BindingScope.Single:
                    if (_singletons.TryGetValue(binding.ConcreteType, out var single))
                        return single;
                    return InstantiateInternal(binding.ConcreteType, null, instance => _singletons[binding.ConcreteType] = instance);
                case BindingScope.Cached:
                    if (!binding.HasCached)
                        InstantiateInternal(binding.ConcreteType, null, instance =>
                        {
                            binding.Cached = instance;
                            binding.HasCached = true;
                        });
                    return binding.Cached;
                default:
                    return InstantiateInternal(binding.ConcreteType, null, null);
            }
        }

        #endregion

        #region Instantiate and inject

        // Builds a type through the container, bound or not: constructor, then members.
        public T Instantiate<T>()
        {
            return (T)InstantiateInternal(typeof(T), null, null);
        }

        public void Inject(object injectable)
        {
            InjectMembers(injectable, null);
        }

        // Every MonoBehaviour on the object and its children, inactive ones included.
        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
                Inject(behaviour);
        }

        // Clones the prefab inactive, injects the clone, then activates it as the prefab was, so Awake sees the injected members.
        public GameObject InstantiatePrefab(Object prefab)
        {
            return InstantiatePrefab(prefab, null);
        }

        public GameObject InstantiatePrefab(Object prefab, Transform parentTransform)
        {
            var prefabObject = prefab as GameObject ?? ((Component)prefab).gameObject;
            bool wasActive = prefabObject.activeSelf;
            prefabObject.SetActive(false);
            GameObject clone;
            try
            {
                clone = Object.Instantiate(prefabObject, parentTransform);
            }
            finally
            {
                prefabObject.SetActive(wasActive);
            }
            InjectGameObject(clone);
            clone.SetActive(wasActive);
            return clone;
        }

        public T InstantiatePrefabForComponent<T>(Object prefab)
        {
            return InstantiatePrefab(prefab).GetComponentInChildren<T>(true);
        }

        // onCreated runs between the constructor and member injection, so that a re-entrant
        // resolve during member injection finds the (half-injected) instance.
        internal object InstantiateInternal(Type type, IList<TypeValuePair> args, Action<object> onCreated)
        {
            if (type.IsAbstract || type.IsInterface)
                throw new ZenjectException($"Cannot instantiate abstract type or interface '{type}'");
            if (typeof(Component).IsAssignableFrom(type))
                throw new ZenjectException($"Cannot instantiate component '{type}' with new; bind it FromInstance");
            // Extra arguments that match no constructor parameter or member are left unused and
            // dropped without error, unlike Zenject, which throws when it is passed unnecessary
            // parameters.
            var used = new bool[args?.Count ?? 0];
            var info = TypeInfoFor(type);
            if (!_underConstruction.Add(type))
                throw new ZenjectException($"Circular dependency in the constructor of '{type}'");
            object instance;
            try
            {
                if (info.Constructor == null)
                    instance = Activator.CreateInstance(type);
                else
                    instance = info.Constructor.Invoke(ResolveParameters(info.Constructor, args, used, type));
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            finally
            {
                _underConstruction.Remove(type);
            }
            onCreated?.Invoke(instance);
            InjectMembers(instance, args, used);
            return instance;
        }

        private void InjectMembers(object injectable, IList<TypeValuePair> args, bool[] used = null)
        {
            if (injectable == null)
                return;
            _toInject.Remove(injectable);
            used = used ?? new bool[args?.Count ?? 0];
            var type = injectable.GetType();
            var info = TypeInfoFor(type);
            foreach (var member in info.Members)
            {
                var attribute = member.GetCustomAttribute<InjectAttributeBase>();
                var memberType = member is FieldInfo field ? field.FieldType : ((PropertyInfo)member).PropertyType;
                if (!TryResolveValue(memberType, attribute.Id, attribute.Optional, args, used, type, out var value))
                    continue;
                if (member is FieldInfo f)
                    f.SetValue(injectable, value);
                else
                    ((PropertyInfo)member).SetValue(injectable, value);
            }
            foreach (var method in info.Methods)
            {
                try
                {
                    method.Invoke(injectable, ResolveParameters(method, args, used, type));
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException ?? e;
                }
            }
        }

        private object[] ResolveParameters(MethodBase method, IList<TypeValuePair> args, bool[] used, Type whileBuilding)
        {
            return method.GetParameters().Select(p =>
            {
                var attribute = p.GetCustomAttribute<InjectAttributeBase>();
                var optional = (attribute != null && attribute.Optional) || p.HasDefaultValue;
                if (TryResolveValue(p.ParameterType, attribute?.Id, optional, args, used, whileBuilding, out var value))
                    return value;
                return p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
            }).ToArray();
        }

        // An unused extra argument of a matching type first, else the container; false when an optional value is absent.
        private bool TryResolveValue(Type type, object id, bool optional, IList<TypeValuePair> args, bool[] used, Type whileBuilding, out object value)
        {
            for (int i = 0; args != null && i < args.Count; i++)
            {
                if (!used[i] && type.IsAssignableFrom(args[i].Type))
                {
                    used[i] = true;
                    value = args[i].Value;
                    return true;
                }
            }
            if (optional && !HasBinding(type, id, whileBuilding))
            {
                value = null;
                return false;
            }
            value = ResolveInternal(type, id, false, whileBuilding);
            return true;
        }

        private bool HasBinding(Type contract, object id, Type injectedInto)
        {
            for (var container = this; container != null; container = container._parent)
                if (container.LocalBindings(contract, id, injectedInto).Any())
                    return true;
            return false;
        }

        #endregion

        #region Lazy injection of bound instances

        // A FromInstance object is injected once: when first resolved or when the queue is flushed.
        internal void QueueForInject(object instance)
        {
            if (instance != null && _toInject.Add(instance))
                _injectQueue.Add(instance);
        }

        internal void FlushInjectQueue()
        {
            for (int i = 0; i < _injectQueue.Count; i++)
                LazyInject(_injectQueue[i]);
            _injectQueue.Clear();
        }

        private void LazyInject(object instance)
        {
            // Removed before injecting, so a re-entrant resolve returns the half-injected instance.
            if (instance != null && _toInject.Remove(instance))
                InjectMembers(instance, null);
        }

        #endregion

        #region Type analysis

        private sealed class InjectTypeInfo
        {
            internal ConstructorInfo Constructor;
            internal readonly List<MemberInfo> Members = new List<MemberInfo>();
            internal readonly List<MethodInfo> Methods = new List<MethodInfo>();
        }

        private static readonly Dictionary<Type, InjectTypeInfo> TypeInfos = new Dictionary<Type, InjectTypeInfo>();

        // Members and [Inject] methods of the base classes first, private ones included.
        private static InjectTypeInfo TypeInfoFor(Type type)
        {
            if (TypeInfos.TryGetValue(type, out var info))
                return info;
            info = new InjectTypeInfo { Constructor = ChooseConstructor(type) };
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                chain.Insert(0, t);
            const BindingFlags declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var t in chain)
            {
                info.Members.AddRange(t.GetFields(declared).Where(IsInjectable));
                info.Members.AddRange(t.GetProperties(declared).Where(IsInjectable));
            }
            var methodBases = new HashSet<MethodInfo>();
            foreach (var t in chain)
            {
                foreach (var method in t.GetMethods(declared).Where(IsInjectable))
                {
                    // An override of an [Inject] method runs once (the call dispatches to the override).
                    if (methodBases.Add(method.GetBaseDefinition()))
                        info.Methods.Add(method);
                }
            }
            TypeInfos[type] = info;
            return info;
        }

        private static bool IsInjectable(MemberInfo member)
        {
            return member.IsDefined(typeof(InjectAttributeBase), false);
        }

        // An [Inject] constructor wins, else the single public one, else the greediest public one.
        private static ConstructorInfo ChooseConstructor(Type type)
        {
            var all = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var marked = all.FirstOrDefault(IsInjectable);
            if (marked != null)
                return marked;
            var candidates = all.Where(c => c.IsPublic).ToArray();
            if (candidates.Length == 0)
                candidates = all;
            return candidates.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
        }

        #endregion

        private static string IdText(object id)
        {
            return id == null ? "" : $" with id '{id}'";
        }

        private static string BuildingText(Type type)
        {
            return type == null ? "" : $" while building '{type}'";
        }
    }
}
