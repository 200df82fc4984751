// Stands in for MvvmCross's IoC container (MvvmCross.IoC), which is not served here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        bool CanResolve<T>() where T : class;
        T Resolve<T>() where T : class;
        bool TryResolve<T>(out T resolved) where T : class;
        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;
        void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class;
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        object IoCConstruct(Type type);
    }

    public class MvxIoCResolveException : Exception
    {
        public MvxIoCResolveException(string message) : base(message) { }
    }

    /// <summary>
    /// A small container: singletons by instance or lazy factory, and construction through the greediest
    /// constructor whose parameters it can resolve.
    /// </summary>
    public class MvxIoCProvider : IMvxIoCProvider
    {
        private static IMvxIoCProvider _instance;
        private readonly object _lock = new object();
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();

        /// <summary>The current container; one is created on first use if no setup has run.</summary>
        public static IMvxIoCProvider Instance => _instance ?? Initialize();

        /// <summary>Replaces the current container with a fresh, empty one (the options are not read here).</summary>
        public static IMvxIoCProvider Initialize(IMvxIocOptions options = null)
        {
            _instance = new MvxIoCProvider();
            return _instance;
        }

        public bool CanResolve<T>() where T : class => CanResolve(typeof(T));

        public bool CanResolve(Type type)
        {
            lock (_lock)
            {
                return _resolvers.ContainsKey(type);
            }
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            Func<object> resolver;
            lock (_lock)
            {
                if (!_resolvers.TryGetValue(type, out resolver))
                    throw new MvxIoCResolveException("Failed to resolve type " + type.FullName);
            }
            return resolver();
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            resolved = null;
            if (!CanResolve<T>()) return false;
            resolved = Resolve<T>();
            return true;
        }

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
            => RegisterSingleton(typeof(TInterface), theObject);

        public void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class
            => SetLazy(typeof(TInterface), () => theConstructor());

        public void RegisterSingleton(Type tInterface, object theObject) => Set(tInterface, () => theObject);

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => SetLazy(typeof(TInterface), () => IoCConstruct(typeof(TType)));

        /// <summary>
        /// Builds the type through its constructor with the most parameters that can all be resolved (or have
        /// defaults).
        /// </summary>
        public object IoCConstruct(Type type)
        {
            var constructors = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length);
            foreach (var constructor in constructors)
            {
                var parameters = constructor.GetParameters();
                if (!parameters.All(p => CanResolve(p.ParameterType) || p.HasDefaultValue)) continue;
                var args = parameters.Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue).ToArray();
                try
                {
                    return constructor.Invoke(args);
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            var missing = type.GetConstructors().SelectMany(c => c.GetParameters())
                .Where(p => !CanResolve(p.ParameterType) && !p.HasDefaultValue)
                .Select(p => p.ParameterType.Name).Distinct();
            throw new MvxIoCResolveException("No constructor of " + type.FullName + " can be resolved; not registered: " + string.Join(", ", missing));
        }

        /// <summary>
        /// Registers a singleton built on first resolve. A build that throws keeps nothing, so a later resolve
        /// tries again; a build that needs itself fails instead of looping.
        /// </summary>
        private void SetLazy(Type type, Func<object> factory)
        {
            var gate = new object();
            object instance = null;
            var built = false;
            var building = false;
            Set(type, () =>
            {
                lock (gate)
                {
                    if (built) return instance;
                    if (building) throw new MvxIoCResolveException("Circular dependency while building " + type.FullName);
                    building = true;
                    try
                    {
                        instance = factory();
                        built = true;
                        return instance;
                    }
                    finally
                    {
                        building = false;
                    }
                }
            });
        }

        private void Set(Type type, Func<object> resolver)
        {
            lock (_lock)
            {
                _resolvers[type] = resolver;
            }
        }
    }

    public interface IMvxIocOptions
    {
    }

    public class MvxIocOptions : IMvxIocOptions
    {
        public IMvxPropertyInjectorOptions PropertyInjectorOptions { get; set; } = new MvxPropertyInjectorOptions();
    }

    public interface IMvxPropertyInjectorOptions
    {
    }

    public class MvxPropertyInjectorOptions : IMvxPropertyInjectorOptions
    {
        /// <summary>Inject only into properties marked for it (this container injects into no property).</summary>
        public static IMvxPropertyInjectorOptions MvxInject { get; } = new MvxPropertyInjectorOptions();
    }
}
