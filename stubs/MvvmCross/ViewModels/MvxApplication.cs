// Stands in for MvvmCross's application and app start (MvvmCross.ViewModels), which are not served here.
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.IoC;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void LoadPlugins(MvvmCross.Plugin.IMvxPluginManager pluginManager);
        void Initialize();
        Task Startup();
        void Reset();
    }

    public class MvxApplication : IMvxApplication
    {
        public virtual void LoadPlugins(MvvmCross.Plugin.IMvxPluginManager pluginManager) { }

        /// <summary>The app registers its services and its app start here.</summary>
        public virtual void Initialize() { }

        public virtual Task Startup() => Task.CompletedTask;

        public virtual void Reset() { }

        /// <summary>Registers the app start type, built through IoC on first resolve.</summary>
        protected void RegisterCustomAppStart<TMvxAppStart>() where TMvxAppStart : class, IMvxAppStart
        {
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxAppStart, TMvxAppStart>();
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxAppStart>(() => new MvxAppStart<TViewModel>(this, Mvx.IoCProvider.Resolve<IMvxNavigationService>()));
        }
    }

    public interface IMvxAppStart
    {
        Task StartAsync(object hint = null);
        void Start(object hint = null);
        bool IsStarted { get; }
        void ResetStart();
    }

    /// <summary>Starts the app once: runs the application's Startup, then navigates to the first view model.</summary>
    public abstract class MvxAppStart : IMvxAppStart
    {
        private int _isStarted;

        protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
        {
            Application = application;
            NavigationService = navigationService;
        }

        protected IMvxApplication Application { get; }
        protected IMvxNavigationService NavigationService { get; }

        public bool IsStarted => _isStarted != 0;

        public void Start(object hint = null)
        {
            StartAsync(hint).GetAwaiter().GetResult();
        }

        public async Task StartAsync(object hint = null)
        {
            if (Interlocked.CompareExchange(ref _isStarted, 1, 0) == 1)
                return;
            if (Application != null)
                await Application.Startup().ConfigureAwait(false);
            await NavigateToFirstViewModel(hint).ConfigureAwait(false);
        }

        public virtual void ResetStart()
        {
            Interlocked.Exchange(ref _isStarted, 0);
            Application?.Reset();
        }

        protected abstract Task NavigateToFirstViewModel(object hint = null);
    }

    public class MvxAppStart<TViewModel> : MvxAppStart where TViewModel : IMvxViewModel
    {
        public MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
            : base(application, navigationService)
        {
        }

        protected override Task NavigateToFirstViewModel(object hint = null) => NavigationService.Navigate<TViewModel>();
    }
}
