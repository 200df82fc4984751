// Stands in for MvvmCross's application and app start (MvvmCross.ViewModels), which are not served here.
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }

    public class MvxApplication : IMvxApplication
    {
        /// <summary>The app registers its services and its app start here.</summary>
        public virtual void Initialize() { }

        /// <summary>Registers the app start type, built through IoC on first resolve.</summary>
        protected void RegisterCustomAppStart<TMvxAppStart>() where TMvxAppStart : class, IMvxAppStart
        {
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxAppStart, TMvxAppStart>();
        }
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
        bool IsStarted { get; }
    }

    /// <summary>Starts the app once: navigates to the first view model.</summary>
    public abstract class MvxAppStart : IMvxAppStart
    {
        private int _isStarted;

        protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
        {
            NavigationService = navigationService;
        }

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
            await NavigateToFirstViewModel(hint).ConfigureAwait(false);
        }

        protected abstract Task NavigateToFirstViewModel(object hint = null);
    }
}
