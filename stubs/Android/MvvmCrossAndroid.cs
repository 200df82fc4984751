// Stands in for MvvmCross's Android platform layer (setup, activities, view presenter), which can't be had here
// without the Android host: the setup runs MvvmCross's steps; the presenter keeps the stack of views shown.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.AppCompat.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Core;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    public interface IMvxAndroidGlobals
    {
        Context ApplicationContext { get; }
    }

    /// <summary>The activity on top of the host (the presenter's top view, else the last activity launched).</summary>
    public class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        public Activity Activity => AndroidHost.TopActivity;
    }
}

namespace MvvmCross.Platforms.Android.Core
{
    /// <summary>
    /// The Android setup: MvvmCross's sequence (MvxSetup) with the Android services: IMvxAndroidGlobals and
    /// IMvxAndroidCurrentTopActivity after the container is made; the presenter from
    /// <see cref="CreateViewPresenter"/> registered as IMvxViewPresenter and IMvxAndroidViewPresenter, with its
    /// views container as IMvxAndroidViewModelRequestTranslator; then the binding registry, filled by
    /// <see cref="FillTargetFactories"/>.
    /// </summary>
    public abstract class MvxAndroidSetup : MvxSetup, IMvxAndroidGlobals
    {
        public virtual Context ApplicationContext => AndroidHost.Application;

        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => new[] { GetType().Assembly };

        public override void InitializePrimary()
        {
            base.InitializePrimary();
            Mvx.IoCProvider.RegisterSingleton<IMvxAndroidGlobals>(this);
            Mvx.IoCProvider.RegisterSingleton<Platforms.Android.IMvxAndroidCurrentTopActivity>(new Platforms.Android.MvxAndroidCurrentTopActivity());
        }

        protected override IMvxViewPresenter CreateViewPresenterCore()
        {
            var presenter = CreateViewPresenter();
            Mvx.IoCProvider.RegisterSingleton<IMvxAndroidViewPresenter>(presenter);
            if (presenter is MvxAndroidViewPresenter androidPresenter)
                Mvx.IoCProvider.RegisterSingleton<IMvxAndroidViewModelRequestTranslator>(androidPresenter.ViewsContainer);
            return presenter;
        }

        protected virtual IMvxAndroidViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter(AndroidViewAssemblies);

        protected override void InitializeLastChance()
        {
            var registry = new MvxTargetBindingFactoryRegistry();
            Mvx.IoCProvider.RegisterSingleton<IMvxTargetBindingFactoryRegistry>(registry);
            FillTargetFactories(registry);
            base.InitializeLastChance();
        }

        /// <summary>Where the app adds its custom target bindings (no platform bindings run here).</summary>
        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
        }
    }

    /// <summary>
    /// The one setup of the process: <see cref="EnsureInitialized"/> creates it (the type given, else the type
    /// named Setup deriving from MvxAndroidSetup in the app's assembly) and runs it once.
    /// </summary>
    public static class MvxAndroidSetupSingleton
    {
        private static readonly object Lock = new object();

        public static MvxAndroidSetup Setup { get; private set; }

        public static MvxAndroidSetup EnsureInitialized(Type setupType = null, Assembly appAssembly = null)
        {
            lock (Lock)
            {
                if (Setup != null)
                    return Setup;
                setupType = setupType ?? FindSetupType(appAssembly)
                    ?? throw new InvalidOperationException("No Setup deriving from MvxAndroidSetup was found.");
                var setup = (MvxAndroidSetup)Activator.CreateInstance(setupType);
                setup.Initialize();
                return Setup = setup;
            }
        }

        /// <summary>Forgets the setup, so the next EnsureInitialized runs a new one (a new app start).</summary>
        public static void Reset()
        {
            lock (Lock)
                Setup = null;
        }

        private static Type FindSetupType(Assembly appAssembly)
        {
            var assemblies = appAssembly != null ? new[] { appAssembly } : AppDomain.CurrentDomain.GetAssemblies();
            return assemblies.SelectMany(Types).FirstOrDefault(t => t.Name == "Setup" && !t.IsAbstract && typeof(MvxAndroidSetup).IsAssignableFrom(t));
        }

        internal static IEnumerable<Type> Types(Assembly assembly)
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

namespace MvvmCross.Presenters
{
    /// <summary>A presenter choosing where to show a view model from its view's attributes.</summary>
    public abstract class MvxAttributeViewPresenter : MvxViewPresenter
    {
    }
}

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class MvxActivityPresentationAttribute : Attribute
    {
    }
}

namespace MvvmCross.Platforms.Android.Presenters
{
    public interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
    }

    /// <summary>
    /// Keeps the stack of activities shown, each with its view model set. Show pushes a new view of the view
    /// model's view type (the view model of an instance request, else one loaded through IMvxViewModelLoader)
    /// and runs the view model lifecycle (the one below disappears; the new one is created and appears), then
    /// the activity's own lifecycle (OnCreate, OnStart, OnResume) on plain views, as no layout is inflated here.
    /// An activity's Finish pops it: the one below reappears and its view model is destroyed. Starting an
    /// activity intent with ClearTop clears the stack down to that view type (keeping the one found with
    /// SingleTop, else replacing it), or clears it all when none is found, then shows a new view of it with a
    /// view model made as for an activity started without one; with ClearTask the whole stack is cleared first.
    /// </summary>
    public class MvxAndroidViewPresenter : MvxAttributeViewPresenter, IMvxAndroidViewPresenter
    {
        public const string LaunchDataKey = "MvxLaunchData";

        private readonly object _lock = new object();
        private readonly List<Activity> _stack = new List<Activity>();

        public MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies)
        {
            AndroidViewAssemblies = androidViewAssemblies.ToList();
            ViewsContainer = new MvxAndroidViewsContainer(AndroidViewAssemblies);
            AndroidHost.ActivityStarter = StartActivity;
            AndroidHost.ActivityFinished = OnActivityFinished;
            AndroidHost.TopActivityProvider = () => CurrentActivity;
        }

        public IReadOnlyList<Assembly> AndroidViewAssemblies { get; }
        public MvxAndroidViewsContainer ViewsContainer { get; }

        /// <summary>The activities shown, bottom first.</summary>
        public IReadOnlyList<Activity> ViewStack
        {
            get { lock (_lock) return _stack.ToArray(); }
        }

        public Activity CurrentActivity
        {
            get { lock (_lock) return _stack.LastOrDefault(); }
        }

        public override Task<bool> Show(MvxViewModelRequest request)
        {
            var viewType = ViewsContainer.GetViewType(request.ViewModelType);
            var viewModel = request is MvxViewModelInstanceRequest instance && instance.ViewModelInstance != null
                ? instance.ViewModelInstance
                : Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);
            Push(viewType, viewModel);
            return Task.FromResult(true);
        }

        /// <summary>
        /// The intent for a request; an instance request's view model goes with it (MvvmCross keeps it in its
        /// view model cache, and the intent carries its key), which GetIntentFor alone drops.
        /// </summary>
        protected virtual Intent CreateIntentForRequest(MvxViewModelRequest request)
        {
            var intent = ViewsContainer.GetIntentFor(request);
            if (request is MvxViewModelInstanceRequest)
                intent.PutExtra(LaunchDataKey, (object)request);
            return intent;
        }

        /// <summary>Finishes the activity showing the view model; false when none shows it.</summary>
        public override Task<bool> Close(IMvxViewModel viewModel)
        {
            var activity = ViewStack.LastOrDefault(a => (a as IMvxView)?.ViewModel == viewModel);
            activity?.Finish();
            return Task.FromResult(activity != null);
        }

        /// <summary>Takes an intent for one of the app's views (see the class summary); others go to the host.</summary>
        protected virtual bool StartActivity(Intent intent)
        {
            var viewType = intent.ComponentType;
            if (!typeof(IMvxView).IsAssignableFrom(viewType))
                return false;
            if (intent.Flags.HasFlag(ActivityFlags.ClearTask))
            {
                foreach (var activity in ViewStack.Reverse())
                    Remove(activity, reveal: false);
            }
            else if (intent.Flags.HasFlag(ActivityFlags.ClearTop))
            {
                Activity[] above;
                bool keep;
                lock (_lock)
                {
                    var index = _stack.FindLastIndex(a => a.GetType() == viewType);
                    keep = index >= 0 && intent.Flags.HasFlag(ActivityFlags.SingleTop);
                    above = _stack.Skip(keep ? index + 1 : Math.Max(index, 0)).ToArray();
                }
                foreach (var activity in Enumerable.Reverse(above))
                    Remove(activity, reveal: keep && activity == above[0]);
                if (keep)
                    return true;
            }
            Push(viewType, ViewsContainer.LoadViewModel(intent));
            return true;
        }

        protected void Push(Type viewType, IMvxViewModel viewModel)
        {
            var activity = (Activity)Activator.CreateInstance(viewType);
            ((IMvxView)activity).ViewModel = viewModel;
            Activity previous;
            lock (_lock)
            {
                previous = _stack.LastOrDefault();
                _stack.Add(activity);
            }
            var previousViewModel = (previous as IMvxView)?.ViewModel;
            previousViewModel?.ViewDisappearing();
            viewModel?.ViewCreated();
            viewModel?.ViewAppearing();
            viewModel?.ViewAppeared();
            previousViewModel?.ViewDisappeared();
            if (previous != null)
                RunView(previous, a => a.PerformPause());
            if (previous != null && previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                previous.Finish();
            AndroidHost.OnActivityShown(activity);
            RunView(activity, a => { a.PerformCreate(null); a.PerformStart(); a.PerformResume(); });
        }

        /// <summary>Runs the view's own Android lifecycle; what fails for want of a real layout is kept in <see cref="AndroidHost.ViewErrors"/>.</summary>
        private static void RunView(Activity activity, Action<Activity> step)
        {
            try
            {
                step(activity);
            }
            catch (Exception e)
            {
                AndroidHost.ViewErrors.Add(activity.GetType().Name + ": " + e.Message);
            }
        }

        private void OnActivityFinished(Activity activity) => Remove(activity, reveal: true);

        /// <summary>Takes the activity off the stack: if it was on top it disappears (and, revealing, the one below appears); then its view model is destroyed.</summary>
        private void Remove(Activity activity, bool reveal)
        {
            bool wasTop;
            Activity below;
            lock (_lock)
            {
                wasTop = _stack.LastOrDefault() == activity;
                if (!_stack.Remove(activity))
                    return;
                below = _stack.LastOrDefault();
            }
            activity.MarkFinishing();
            var viewModel = (activity as IMvxView)?.ViewModel;
            var belowViewModel = wasTop && reveal ? (below as IMvxView)?.ViewModel : null;
            if (wasTop)
                viewModel?.ViewDisappearing();
            belowViewModel?.ViewAppearing();
            if (wasTop)
                viewModel?.ViewDisappeared();
            belowViewModel?.ViewAppeared();
            if (wasTop)
                RunView(activity, a => a.PerformPause());
            if (belowViewModel != null)
                RunView(below, a => a.PerformResume());
            RunView(activity, a => a.PerformDestroy());
            viewModel?.ViewDestroy(true);
        }
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    public interface IMvxAndroidView : IMvxView, IMvxBindingContextOwner
    {
    }

    public interface IMvxAndroidViewModelRequestTranslator
    {
        Intent GetIntentFor(MvxViewModelRequest request);
    }

    /// <summary>
    /// Finds the view for a view model among the activities of the view assemblies, as MvvmCross does: the
    /// view whose ViewModel property has that type, else by name (XViewModel → XView); and makes intents for
    /// view model requests, and view models for activities started without one.
    /// </summary>
    public class MvxAndroidViewsContainer : IMvxAndroidViewModelRequestTranslator
    {
        private readonly List<Type> _views;
        private readonly Dictionary<Type, Type> _found = new Dictionary<Type, Type>();

        public MvxAndroidViewsContainer(IEnumerable<Assembly> viewAssemblies)
        {
            _views = viewAssemblies.Distinct().SelectMany(Core.MvxAndroidSetupSingleton.Types)
                .Where(t => !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(Activity).IsAssignableFrom(t) && typeof(IMvxView).IsAssignableFrom(t))
                .ToList();
        }

        public Type GetViewType(Type viewModelType)
        {
            lock (_found)
            {
                if (_found.TryGetValue(viewModelType, out var known))
                    return known;
                var viewName = viewModelType.Name.EndsWith("ViewModel", StringComparison.Ordinal) ? viewModelType.Name.Substring(0, viewModelType.Name.Length - "Model".Length) : null;
                var view = _views.FirstOrDefault(v => ViewModelTypeOf(v) == viewModelType)
                           ?? _views.FirstOrDefault(v => v.Name == viewName && ViewModelTypeOf(v).IsAssignableFrom(viewModelType))
                           ?? throw new KeyNotFoundException("Could not find view for " + viewModelType);
                return _found[viewModelType] = view;
            }
        }

        public Intent GetIntentFor(MvxViewModelRequest request)
        {
            var intent = new Intent(AndroidHost.Application, GetViewType(request.ViewModelType));
            // As on a device, the request travels serialized: a view model instance doesn't go with it.
            intent.PutExtra(MvxAndroidViewPresenter.LaunchDataKey, (object)new MvxViewModelRequest(request.ViewModelType)
            {
                PresentationValues = request.PresentationValues
            });
            intent.AddFlags(ActivityFlags.NewTask);
            return intent;
        }

        /// <summary>
        /// The view model for an activity intent: loaded from the request it carries, else from the default
        /// request for the view's view model type (its ViewModel property type, else XView → XViewModel in the
        /// app's assembly), through IMvxViewModelLoader.
        /// </summary>
        public IMvxViewModel LoadViewModel(Intent intent)
        {
            var request = intent.GetExtra(MvxAndroidViewPresenter.LaunchDataKey) as MvxViewModelRequest
                          ?? MvxViewModelRequest.GetDefaultRequest(FindViewModelType(intent.ComponentType));
            return Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);
        }

        private static Type FindViewModelType(Type viewType)
        {
            var type = ViewModelTypeOf(viewType);
            if (!type.IsInterface && !type.IsAbstract)
                return type;
            var name = viewType.Name + "Model";
            var assembly = Mvx.IoCProvider.Resolve<IMvxApplication>().GetType().Assembly;
            return Core.MvxAndroidSetupSingleton.Types(assembly).FirstOrDefault(t => t.Name == name && type.IsAssignableFrom(t))
                   ?? throw new KeyNotFoundException("Could not find view model for " + viewType);
        }

        /// <summary>The type of the most derived ViewModel property (the generic argument of MvxAppCompatActivity&lt;T&gt;...).</summary>
        private static Type ViewModelTypeOf(Type viewType)
        {
            for (var type = viewType; type != null; type = type.BaseType)
            {
                var property = type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(p => p.Name == nameof(IMvxView.ViewModel) && typeof(IMvxViewModel).IsAssignableFrom(p.PropertyType));
                if (property != null)
                    return property.PropertyType;
            }
            return typeof(IMvxViewModel);
        }
    }

    /// <summary>An activity that is an MvvmCross view: its view model is its data context and binding source.</summary>
    public abstract class MvxActivity : Activity, IMvxAndroidView
    {
        private IMvxViewModel _viewModel;

        protected MvxActivity() => BindingContext = new MvxAndroidBindingContext(this, new MvxSimpleLayoutInflaterHolder(this));

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                DataContext = value;
            }
        }

        protected override void OnCreate(Bundle bundle) => base.OnCreate(bundle);
    }

    /// <summary>
    /// The splash screen: when the host creates it, it runs the app's setup (MvxAndroidSetupSingleton) and then
    /// the app start (IMvxAppStart).
    /// </summary>
    public abstract class MvxSplashScreenActivity : MvxActivity
    {
        private readonly int _resourceId;

        protected MvxSplashScreenActivity(int resourceId = 0) => _resourceId = resourceId;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            if (_resourceId != 0)
                SetContentView(_resourceId);
            var setup = Core.MvxAndroidSetupSingleton.EnsureInitialized(appAssembly: GetType().Assembly);
            if (Mvx.IoCProvider.TryResolve<IMvxAppStart>(out var appStart) && !appStart.IsStarted)
                setup.StartApp(GetAppStartHint(bundle));
        }

        protected virtual object GetAppStartHint(object hint = null) => null;
    }
}

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    /// <summary>An AppCompat activity that is an MvvmCross view.</summary>
    public class MvxAppCompatActivity : AppCompatActivity, IMvxAndroidView
    {
        private IMvxViewModel _viewModel;

        public MvxAppCompatActivity() => BindingContext = new MvxAndroidBindingContext(this, new MvxSimpleLayoutInflaterHolder(this));

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                DataContext = value;
            }
        }

        protected override void OnCreate(Bundle bundle) => base.OnCreate(bundle);
        protected override void OnStart() => base.OnStart();
        protected override void OnResume() => base.OnResume();
        protected override void OnDestroy() => base.OnDestroy();
        public override void SetContentView(int layoutResId) => base.SetContentView(layoutResId);
    }

    public abstract class MvxAppCompatActivity<TViewModel> : MvxAppCompatActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }

    public static class MvxAppCompatSetupHelper
    {
        /// <summary>Adds the AppCompat widgets' target bindings; none of those widgets are bound here, so none are added.</summary>
        public static void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
        }
    }
}
