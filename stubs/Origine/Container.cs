// Replacement for the game framework Origine (not the framework itself): its dependency container,
// the lifetime scope that builds it, and the base of its game modules, written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Origine
{
    public enum Lifetime { Singleton }

    /// <summary>A field the container fills when it makes the object that holds it.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute { }

    public interface IObjectResolver
    {
        T Resolve<T>();
    }

    public interface IContainerBuilder
    {
        void Register<TInterface, TModule, TImplement>(Lifetime lifetime) where TImplement : TInterface, TModule;
        void RegisterAllSubclassOfType<T>(Lifetime lifetime);
        void RegisterBuildCallback(Action<IObjectResolver> callback);
    }

    public abstract class GameModule
    {
        public virtual void OnUpdate(float deltaTime) { }
        public virtual void OnDispose() { }
    }

    /// <summary>
    /// Every registration is a singleton reachable under each type it was registered for; a list type
    /// (IReadOnlyList of T) resolves to all registrations under T, in registration order.
    /// </summary>
    public class ContainerBuilder : IContainerBuilder, IObjectResolver
    {
        class Registration
        {
            public Type Implementation;
            public object Instance;
        }

        readonly Dictionary<Type, List<Registration>> registrations = new Dictionary<Type, List<Registration>>();
        readonly List<Action<IObjectResolver>> callbacks = new List<Action<IObjectResolver>>();

        void Add(Type implementation, params Type[] services)
        {
            var registration = new Registration { Implementation = implementation };
            foreach (var service in services.Distinct())
            {
                if (!registrations.TryGetValue(service, out var list)) registrations[service] = list = new List<Registration>();
                list.Add(registration);
            }
        }

        public void Register<TInterface, TModule, TImplement>(Lifetime lifetime) where TImplement : TInterface, TModule =>
            Add(typeof(TImplement), typeof(TInterface), typeof(TModule), typeof(TImplement));

        public void RegisterAllSubclassOfType<T>(Lifetime lifetime)
        {
            foreach (var type in ConcreteTypes(typeof(T))) Add(type, type, typeof(T));
        }

        public void RegisterBuildCallback(Action<IObjectResolver> callback) => callbacks.Add(callback);

        public IObjectResolver Build()
        {
            foreach (var callback in callbacks) callback(this);
            return this;
        }

        public T Resolve<T>() => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            if (type == typeof(IObjectResolver)) return this;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IReadOnlyList<>))
            {
                var element = type.GetGenericArguments()[0];
                var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                if (registrations.TryGetValue(element, out var found)) found.ForEach(r => list.Add(Instance(r)));
                return list;
            }
            if (!registrations.TryGetValue(type, out var matches)) throw new InvalidOperationException(type + " is not registered");
            return Instance(matches[matches.Count - 1]);
        }

        object Instance(Registration registration)
        {
            if (registration.Instance != null) return registration.Instance;
            registration.Instance = Activator.CreateInstance(registration.Implementation, true);
            for (var t = registration.Implementation; t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(InjectAttribute))) field.SetValue(registration.Instance, Resolve(field.FieldType));
                }
            }
            return registration.Instance;
        }

        /// <summary>Every concrete class of the loaded assemblies that derives from the base type.</summary>
        internal static IEnumerable<Type> ConcreteTypes(Type baseType)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var type in types)
                {
                    if (type.IsClass && !type.IsAbstract && type != baseType && baseType.IsAssignableFrom(type)) yield return type;
                }
            }
        }
    }
}

namespace Origine.Unity
{
    /// <summary>
    /// Builds its container on Awake (Configure, then the build callbacks) and releases it on OnDestroy.
    /// </summary>
    public class LifetimeScope : MonoBehaviour
    {
        public IObjectResolver Container { get; private set; }

        protected virtual void Awake()
        {
            var builder = new ContainerBuilder();
            Configure(builder);
            Container = builder.Build();
        }

        protected virtual void Configure(IContainerBuilder builder) { }

        protected virtual void OnDestroy()
        {
            Container = null;
        }
    }
}
