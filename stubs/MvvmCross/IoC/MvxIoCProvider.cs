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
        bool CanResolve(Type type);
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool TryResolve<T>(out T resolved) where T : class;
        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;
        void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class;
        void RegisterSingleton(Type tInterface, object theObject);
        void RegisterType<TInterface, TToConstruct>() where TInterface : class where TToConstruct : class, TInterface;
        void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class;
        void RegisterType(Type tInterface, Type tConstruct);
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        T IoCConstruct<T>() where T : class;
        object IoCConstruct(Type type);
    }

    public class MvxIoCResolveException : Exception
    {
        public MvxIoCResolveException(string message) : base(message) { }
    }

    /// <summary>
    /// A small container: singletons by instance or lazy factory, types built on each resolve, and construction
    /// through the greediest constructor whose parameters it can resolve.
    /// </summary>
    public class MvxIoCProvider : IMvxIoCProvider
    {
        private static IMvxIoCProvider _instance;
        private readonly object _lock = new object();
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();

        public MvxIoCProvider(IMvxIocOptions options = null)
        {
            Options = options ?? new MvxIocOptions();
        }

        public IMvxIocOptions Options { get; }

        /// <summary>The current container; one is created on first use if no setup has run.</summary>
        public static IMvxIoCProvider Instance => _instance ?? Initialize();

        /// <summary>Replaces the current container with a fresh, empty one.</summary>
        public static IMvxIoCProvider Initialize(IMvxIocOptions options = null)
        {
            _instance = new MvxIoCProvider(options);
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

        public void RegisterType<TInterface, TToConstruct>() where TInterface : class where TToConstruct : class, TInterface
            => RegisterType(typeof(TInterface), typeof(TToConstruct));

        public void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class
            => Set(typeof(TInterface), () => constructor());

        public void RegisterType(Type tInterface, Type tConstruct) => Set(tInterface, () => IoCConstruct(tConstruct));

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => SetLazy(typeof(TInterface), () => IoCConstruct(typeof(TType)));

        public void ConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface
            => RegisterSingleton(typeof(TInterface), IoCConstruct(typeof(TType)));

        public T IoCConstruct<T>() where T : class => (T)IoCConstruct(typeof(T));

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
        IMvxPropertyInjectorOptions PropertyInjectorOptions { get; }
    }

    public class MvxIocOptions : IMvxIocOptions
    {
        public IMvxPropertyInjectorOptions PropertyInjectorOptions { get; set; } = new MvxPropertyInjectorOptions();
    }

    public enum MvxPropertyInjection
    {
        None,
        OnlyMarkedProperties
    }

    public interface IMvxPropertyInjectorOptions
    {
        MvxPropertyInjection InjectIntoProperties { get; }
    }

    public class MvxPropertyInjectorOptions : IMvxPropertyInjectorOptions
    {
        public MvxPropertyInjection InjectIntoProperties { get; set; }

        /// <summary>Inject only into properties marked for it.</summary>
        public static IMvxPropertyInjectorOptions MvxInject { get; } = new MvxPropertyInjectorOptions { InjectIntoProperties = MvxPropertyInjection.OnlyMarkedProperties };
    }
}
