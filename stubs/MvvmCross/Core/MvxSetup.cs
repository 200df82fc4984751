// Stands in for MvvmCross's setup sequence (MvvmCross.Core.MvxSetup), which is not served here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Converters;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.Plugin;
using MvvmCross.Plugin.File;
using MvvmCross.Plugin.ResourceLoader;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Core
{
    /// <summary>
    /// The setup sequence. Primary: a fresh IoC container from <see cref="CreateIocOptions"/>, logging, file
    /// store and resource loader. Secondary: view model loader and navigation service, plugins
    /// (<see cref="LoadPlugins"/>), the app (<see cref="CreateApp"/>, registered as IMvxApplication, then
    /// its Initialize), the value converter registry, and the view presenter (<see cref="CreateViewPresenterCore"/>,
    /// registered as IMvxViewPresenter). Then <see cref="StartApp"/> runs the registered IMvxAppStart.
    /// </summary>
    public abstract class MvxSetup
    {
        public bool IsInitialized { get; private set; }

        protected IMvxApplication App { get; private set; }

        /// <summary>Runs both halves of the setup once.</summary>
        public virtual void Initialize()
        {
            if (IsInitialized) return;
            InitializePrimary();
            InitializeSecondary();
            IsInitialized = true;
        }

        public virtual void InitializePrimary()
        {
            MvxIoCProvider.Initialize(CreateIocOptions());
            Mvx.IoCProvider.RegisterSingleton<IMvxIoCProvider>(Mvx.IoCProvider);
            Mvx.IoCProvider.RegisterSingleton<IMvxLogProvider>(CreateLogProvider());
            Mvx.IoCProvider.RegisterSingleton<IMvxFileStore>(CreateFileStore());
            Mvx.IoCProvider.RegisterSingleton<IMvxResourceLoader>(CreateResourceLoader());
        }

        public virtual void InitializeSecondary()
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxViewModelLoader>(CreateViewModelLoader());
            Mvx.IoCProvider.RegisterSingleton<IMvxNavigationService>(CreateNavigationService());
            var pluginManager = new MvxPluginManager();
            Mvx.IoCProvider.RegisterSingleton<IMvxPluginManager>(pluginManager);
            LoadPlugins(pluginManager);
            InitializeApp(pluginManager);
            InitializeValueConverters();
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(CreateViewPresenterCore());
            InitializeLastChance();
        }

        /// <summary>Resolves the app start the app registered and starts it.</summary>
        public virtual void StartApp(object hint = null) => Mvx.IoCProvider.Resolve<IMvxAppStart>().Start(hint);

        protected virtual IMvxIocOptions CreateIocOptions() => new MvxIocOptions();

        protected virtual IMvxLogProvider CreateLogProvider() => new MvxTraceLogProvider();

        protected virtual IMvxFileStore CreateFileStore() => new MvxFileStore();

        protected virtual IMvxResourceLoader CreateResourceLoader() => new MvxResourceLoader();

        protected virtual IMvxViewModelLoader CreateViewModelLoader() => new MvxViewModelLoader();

        protected virtual IMvxNavigationService CreateNavigationService() => new MvxNavigationService();

        /// <summary>Loads every [MvxPlugin] class found in the assemblies the setup's assembly references, directly or not.</summary>
        public virtual void LoadPlugins(IMvxPluginManager pluginManager)
        {
            foreach (var type in PluginAssemblies().SelectMany(LoadableTypes))
            {
                if (!type.IsAbstract && typeof(IMvxPlugin).IsAssignableFrom(type) && type.GetCustomAttribute<MvxPluginAttribute>() != null)
                    pluginManager.EnsurePluginLoaded(type);
            }
        }

        private IEnumerable<Assembly> PluginAssemblies()
        {
            var found = new Dictionary<string, Assembly>();
            var pending = new Stack<Assembly>();
            pending.Push(GetType().Assembly);
            while (pending.Count > 0)
            {
                var assembly = pending.Pop();
                if (found.ContainsKey(assembly.FullName))
                    continue;
                found.Add(assembly.FullName, assembly);
                foreach (var reference in assembly.GetReferencedAssemblies())
                {
                    if (found.ContainsKey(reference.FullName) || IsFrameworkAssembly(reference.Name))
                        continue;
                    try
                    {
                        pending.Push(Assembly.Load(reference));
                    }
                    catch (Exception)
                    {
                        // An assembly that cannot be loaded holds no plugin for this host.
                    }
                }
            }
            return found.Values;
        }

        private static bool IsFrameworkAssembly(string name)
            => name == "netstandard" || name == "mscorlib" || name.StartsWith("System", StringComparison.Ordinal)
               || name.StartsWith("Microsoft.", StringComparison.Ordinal) || name.StartsWith("Newtonsoft.", StringComparison.Ordinal);

        protected abstract IMvxApplication CreateApp();

        /// <summary>The platform's view presenter; the platform setup fills this.</summary>
        protected abstract IMvxViewPresenter CreateViewPresenterCore();

        protected virtual void InitializeApp(IMvxPluginManager pluginManager)
        {
            App = CreateApp();
            Mvx.IoCProvider.RegisterSingleton<IMvxApplication>(App);
            App.Initialize();
        }

        protected virtual IEnumerable<Assembly> ValueConverterAssemblies => new[] { GetType().Assembly };

        /// <summary>Registers the value converter registry; the layouts' bindings don't run here, so no converter is added to it.</summary>
        protected virtual void InitializeValueConverters()
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxValueConverterRegistry>(new MvxValueConverterRegistry());
        }

        protected virtual void InitializeLastChance()
        {
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
