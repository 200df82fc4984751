/*
 * Sets up the dependency container and picks the first screen. Initialize registers the REST
 * layer, dialogs and other services as lazily built singletons, then the text provider and the
 * stored internal settings, and last installs CustomAppStart. The settings step resolves the file
 * storage service, so it must stay after that registration. CustomAppStart later checks the REST
 * config's credentials and, on Android, a stored EULA flag to choose the EULA, login or main view
 * model.
 */
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Json;
using MvvmCross.Plugin.JsonLocalization;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Interfaces;
using Ixrono.Argus.App.Core.Models;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.Utils;
using Ixrono.Argus.App.Core.ViewModels;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.EssentialsWrappers;
using MvvmCross.Base;

namespace Ixrono.Argus.App.Core
{
    public class App : MvxApplication
    {
        public override void Initialize()
        {
            // Lazy registration defers construction to the first Resolve, so order here only
            // matters for steps that resolve at once, such as InitializeSettings.
            InitializeRestService();

            // Register dialogs by providing a factory to avoid NotImplementedExceptions  
            Mvx.IoCProvider.RegisterSingleton<IUserDialogs>(
                () => UserDialogs.Instance
            );

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IPhotoService, PhotoService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IAuthenticationService, BasicAuthenticationService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IBLEService, BLEService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IFileStorageService, FileStorageService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IRPCService, RPCService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITemporaryCacheService, TemporaryCacheService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITrafficInfoService, TrafficInfoService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITextToSpeechService, TextToSpeechService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUpdateService, UpdateService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserMessagePullService, UserMessagePullService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMediaPickerWrapper, MediaPickerWrapper>();
            InitializeText();
            // Must run after the IFileStorageService registration above, since it resolves that
            // service and so constructs it.
            InitializeSettings();
            RegisterCustomAppStart<CustomAppStart>();
        }

        private void InitializeText()
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxJsonConverter>(new MvxJsonConverter());

            // English is passed as the default language alongside the full supported list.
            var textProvider = new TextProviderService(Languages.SupportedLanguages, Languages.English);

            // The same object is registered under its concrete type and as
            // IMvxTextProviderBuilder, while IMvxTextProvider maps to its TextProvider property,
            // so users of either interface share this one instance.
            Mvx.IoCProvider.RegisterSingleton(textProvider);
            Mvx.IoCProvider.RegisterSingleton<IMvxTextProviderBuilder>(textProvider);
            Mvx.IoCProvider.RegisterSingleton<IMvxTextProvider>(textProvider.TextProvider);
        }

        private void InitializeSettings()
        {
            var storedSettings = Mvx.IoCProvider.Resolve<IFileStorageService>().RetrieveObject<InternalSettings>(null, null, false);

            // When no stored object comes back, a fresh default InternalSettings is registered
            // instead, so IInternalSettings can be resolved after this step.
            var internalSettings = storedSettings ?? new InternalSettings();
            Mvx.IoCProvider.RegisterSingleton<IInternalSettings>(internalSettings);
        }

        private void InitializeRestService()
        {
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IRestConfig, RestConfig>();

            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IHelloRestService, HelloRestService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITourRestService, TourRestService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IVehicleService, VehicleService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IFollowRestService, FollowRestService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IActivityRestService, ActivityRestService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ILogRestService, LogRestService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ICargoRestService, CargoRestService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IImportRestService, ImportRestService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserMessageRestService, UserMessageRestService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IUserMessageStandardRestService, UserMessageStandardRestService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ITrafficInfoRestService, TrafficInfoRestService>();
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IBeaconRestService, BeaconRestService>();
        }
    }

    /// <summary>
    /// Start object that opens the first view model based on saved credentials and the EULA flag.
    /// </summary>
    public class CustomAppStart : MvxAppStart
    {
        /// <summary>
        /// Resolves the application and navigation service when constructed, so both must already
        /// be registered by then.
        /// </summary>
        public CustomAppStart() : base(Mvx.IoCProvider.Resolve<IMvxApplication>(), Mvx.IoCProvider.Resolve<IMvxNavigationService>())
        {
        }

        protected override async Task NavigateToFirstViewModel(object hint = null)
        {
            var restConfig = Mvx.IoCProvider.Resolve<IRestConfig>();
            // Through the null-conditional access, a missing config counts the same as missing
            // credentials and leads to the EULA or login screen.
            if (restConfig?.Credentials == null)
            {
                // Only Android checks the stored EulaAccepted flag; for example, Android with the
                // flag not true goes to EulaViewModel, while other platforms, or Android with the
                // flag true, go to LoginViewModel.
                if (Mvx.IoCProvider.Resolve<IApplicationSettings>().Platform == Platform.Android &&
                    !Mvx.IoCProvider.Resolve<IFileStorageService>().RetrieveBoolean(StorageKeys.EulaAccepted))
                {
                    await NavigationService.Navigate<EulaViewModel>();
                }
                else
                {
                    await NavigationService.Navigate<LoginViewModel>();
                }
            }
            else
            {
                // Stored credentials skip both EULA and login.
                await NavigationService.Navigate<MainViewModel>();
            }
        }
    }
}
