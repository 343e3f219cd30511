// Stand-in for Zenject (Extenject): DiContainer (bindings, resolution by type, member injection, prefab instantiation).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public class DiContainer
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly ConditionalWeakTable<object, object> Injected = new ConditionalWeakTable<object, object>();

        private readonly List<Binding> bindings = new List<Binding>();
        private readonly Dictionary<Type, object> singles = new Dictionary<Type, object>();
        private readonly HashSet<Binding> resolving = new HashSet<Binding>();

        public DiContainer()
        {
            Bind<DiContainer>().FromInstance(this);
        }

        public ConcreteIdBinderGeneric<TContract> Bind<TContract>()
        {
            var binding = new Binding { Contract = typeof(TContract), Concrete = typeof(TContract) };
            bindings.Add(binding);
            return new ConcreteIdBinderGeneric<TContract>(binding);
        }

        public TContract Resolve<TContract>()
        {
            return (TContract)Resolve(typeof(TContract));
        }

        public object Resolve(Type contract)
        {
            var matches = bindings.Where(b => b.Contract == contract).ToList();
            if (matches.Count > 1)
                throw new ZenjectException("Found multiple matches when only one was expected for type '" + contract.Name + "'");
            if (matches.Count == 0)
                throw new ZenjectException("Unable to resolve '" + contract.Name + "': no binding");
            return Provide(matches[0]);
        }

        public void Inject(object injectable)
        {
            Inject(injectable, new object[0]);
        }

        public void Inject(object injectable, IEnumerable<object> extraArgs)
        {
            // Extra arguments that no member or method parameter uses stay in this list and are
            // ignored, unlike Zenject, which throws when arguments passed for injection go unused.
            var args = extraArgs.ToList();
            Injected.AddOrUpdate(injectable, this);
            var members = GetInjectMembers(injectable.GetType());
            foreach (var member in members)
            {
                if (member is FieldInfo field)
                    field.SetValue(injectable, ResolveArg(field.FieldType, args, injectable.GetType()));
                else if (member is PropertyInfo property)
                    property.SetValue(injectable, ResolveArg(property.PropertyType, args, injectable.GetType()));
            }
            foreach (var method in members.OfType<MethodInfo>())
            {
                var values = method.GetParameters().Select(p => ResolveArg(p.ParameterType, args, injectable.GetType())).ToArray();
                method.Invoke(injectable, BindingFlags.DoNotWrapExceptions, null, values, null);
            }
        }

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>())
                if (behaviour != null)
                    Inject(behaviour);
            for (var i = 0; i < gameObject.transform.childCount; i++)
                InjectGameObject(gameObject.transform.GetChild(i).gameObject);
        }

        public GameObject InstantiatePrefab(GameObject prefab)
        {
            // Cloned inactive, so that the clone's Awake runs after its injection, as in Zenject.
            var wasActive = prefab.activeSelf;
            prefab.SetActive(false);
            var clone = Object.Instantiate(prefab);
            prefab.SetActive(wasActive);
            InjectGameObject(clone);
            clone.SetActive(true);
            return clone;
        }

        internal static bool WasInjected(object instance)
        {
            return Injected.TryGetValue(instance, out _);
        }

        internal void ResolveNonLazy()
        {
            foreach (var binding in bindings.Where(b => b.NonLazy).ToList())
                Provide(binding);
        }

        private object ResolveArg(Type type, List<object> args, Type target)
        {
            var index = args.FindIndex(a => a != null && type.IsInstanceOfType(a));
            if (index >= 0)
            {
                var arg = args[index];
                args.RemoveAt(index);
                return arg;
            }
            try
            {
                return Resolve(type);
            }
            catch (ZenjectException e)
            {
                throw new ZenjectException(e.Message + " while injecting into '" + target.Name + "'");
            }
        }

        private object Provide(Binding binding)
        {
            if (binding.Source == BindSource.Instance)
                return binding.Instance;
            if (binding.Single && singles.TryGetValue(binding.Concrete, out var existing))
                return existing;
            if (!resolving.Add(binding))
                throw new ZenjectException("Circular dependency while creating '" + binding.Concrete.Name + "'");
            try
            {
                if (binding.Source == BindSource.NewComponentOnNewGameObject)
                {
                    var gameObject = new GameObject(binding.Concrete.Name);
                    gameObject.SetActive(false);
                    var component = gameObject.AddComponent(binding.Concrete);
                    if (binding.Single)
                        singles[binding.Concrete] = component;
                    Inject(component, binding.Arguments);
                    gameObject.SetActive(true);
                    return component;
                }
                // This needs a parameterless constructor and does no constructor injection, unlike
                // Zenject, which resolves a type's constructor parameters from the container; here
                // only [Inject] fields, properties and methods are filled afterwards.
                var instance = Activator.CreateInstance(binding.Concrete);
                if (binding.Single)
                    singles[binding.Concrete] = instance;
                Inject(instance, binding.Arguments);
                return instance;
            }
            finally
            {
                resolving.Remove(binding);
            }
        }

        private static MemberInfo[] GetInjectMembers(Type type)
        {
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                chain.Insert(0, t);
            var fields = chain.SelectMany(t => t.GetFields(Members)).Where(f => f.IsDefined(typeof(InjectAttribute))).Cast<MemberInfo>();
            var properties = chain.SelectMany(t => t.GetProperties(Members)).Where(p => p.IsDefined(typeof(InjectAttribute)) && p.CanWrite);
            var methods = chain.SelectMany(t => t.GetMethods(Members)).Where(m => m.IsDefined(typeof(InjectAttribute)));
            return fields.Concat(properties).Concat(methods).ToArray();
        }
    }
}
