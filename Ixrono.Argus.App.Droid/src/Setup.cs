/*
 * Configures MvvmCross for the Android app. The constructor starts crash and analytics reporting
 * and hooks unhandled Android exceptions. The overridden setup hooks add value converter and view
 * assemblies, custom binding factories, IoC options and plugin singletons. CreateApp registers the
 * settings singleton before building the core application, and CreateViewPresenter registers the
 * presenter as ICurrentViewModel and attaches the backstack-clearing hint handler. A static map
 * from view model type to Activity is maintained through the static helpers, shared across the
 * process and read when an unhandled exception is reported.
 */
using Acr.UserDialogs;
using Android.App;
using Android.Gms.Common;
using Android.OS;
using MvvmCross;
using MvvmCross.Platforms.Android.Binding.Views;
using AndroidX.RecyclerView.Widget;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.IoC;
using MvvmCross.Localization;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Plugin;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core;
using Ixrono.Argus.App.Core.Interfaces;
using Ixrono.Argus.App.Core.Models;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Droid.Bindings;
using Ixrono.Argus.App.Droid.Controls;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.App.Plugins.Droid;
using Plugin.ImageEdit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace Ixrono.Argus.App.Droid
{
    public class Setup : MvxAndroidSetup
    {
        /// <summary>
        /// Shared by all Setup instances; holds at most one Activity per view model type, the one
        /// most recently registered.
        /// </summary>
        private static readonly Dictionary<Type, Activity> ViewModelActivityMap = new Dictionary<Type, Activity>();
        private NavigationStackHandler _backStackHandler;

        public Setup()
        {
            // Any exception in these startup steps is swallowed so setup continues, but the steps
            // after the throwing one are skipped.
            try
            {
                AppCenter.Start("YOUR_APPCENTER_APP_SECRET", typeof(Analytics), typeof(Crashes));
                Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += OnAndroidEnvironmentUnhandledExceptionRaiser;
                // UserDialogs receives a factory rather than an Activity, so each dialog uses
                // whichever activity is on top when it is shown.
                UserDialogs.Init(() => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity);
            }
            catch
            { }
        }
        private void OnAndroidEnvironmentUnhandledExceptionRaiser(object sender, Android.Runtime.RaiseThrowableEventArgs unhandledExceptionEventArgs)
        {
            try { 
                // Tags the report with the last key enumerated from the map, or with a null value
                // when the map is empty.
                var properties = new Dictionary<string, string> { { "ViewModel", ViewModelActivityMap.Keys.LastOrDefault()?.ToString() } };
                Crashes.TrackError(unhandledExceptionEventArgs.Exception, properties);
            }
            catch
            { }
        }
        protected override IEnumerable<Assembly> ValueConverterAssemblies
        {
            get
            {
                var toReturn = new List<Assembly>();
                // Keeps the default converter assemblies and adds the one that contains
                // MvxLanguageConverter.
                toReturn.AddRange(base.ValueConverterAssemblies);
                toReturn.Add(typeof(MvxLanguageConverter).Assembly);
                return toReturn;
            }
        }

        protected override void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
            // Base registrations run first, then the AppCompat ones, then the custom factories;
            // ClickEx is registered separately for each of the three Ex control types.
            base.FillTargetFactories(registry);

            MvvmCross.Droid.Support.V7.AppCompat.MvxAppCompatSetupHelper.FillTargetFactories(registry);
            registry.RegisterFactory(new MvxCustomBindingFactory<Android.Widget.TextView>("StrikeThroughText", textView => new StrikeThroughTextBinding(textView)));
            registry.RegisterFactory(new MvxCustomBindingFactory<ButtonEx>(BindingConstants.ClickEx, button => new ButtonExClickBinding(button)));
            registry.RegisterFactory(new MvxCustomBindingFactory<ImageButtonEx>(BindingConstants.ClickEx, imageButton => new ImageButtonExClickBinding(imageButton)));
            registry.RegisterFactory(new MvxCustomBindingFactory<LinearLayoutEx>(BindingConstants.ClickEx, layout => new LinearLayoutExClickBinding(layout)));
        }
        protected override IMvxApplication CreateApp()
        {
            // Registered before the core App is constructed, so it can already be resolved once
            // that object exists.
            Mvx.IoCProvider.RegisterSingleton<IApplicationSettings>(new ApplicationSettings());
            return new Core.App();
        }
        protected override IMvxIocOptions CreateIocOptions()
        {
            // MvxInject limits property injection to properties marked with the MvxInject
            // attribute.
            return new MvxIocOptions
            {
                PropertyInjectorOptions = MvxPropertyInjectorOptions.MvxInject
            };
        }
        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            var presenter = new MvxCustomPresenter(AndroidViewAssemblies);
            // The same presenter instance also serves as ICurrentViewModel.
            Mvx.IoCProvider.RegisterSingleton<ICurrentViewModel>(presenter);
            // Kept in a field so the handler lives as long as this Setup instance.
            _backStackHandler = new NavigationStackHandler(ApplicationContext);
            presenter.AddPresentationHintHandler<ClearBackstackHint>(_backStackHandler.HandleClearBackstackHint);
            return presenter;
        }
        public override void LoadPlugins(IMvxPluginManager pluginManager)
        {
            // Registered as a lazy factory, so UserDialogs.Instance is read on first resolve
            // rather than now.
            Mvx.IoCProvider.RegisterSingleton<IUserDialogs>(() => UserDialogs.Instance);
            Mvx.IoCProvider.RegisterSingleton<IAppInfoPlugin>(new AppInfoPlugin());
            Mvx.IoCProvider.RegisterSingleton<IConnectivityPlugin>(new Connectivity());
            Mvx.IoCProvider.RegisterSingleton<IDeviceInfoPlugin>(new DeviceInfoPlugin());
            // Stays false if the availability check throws, so a failed check does not by itself
            // select the legacy plugin.
            var isPlayServicesNotAvailable = false;
            try
            {
                isPlayServicesNotAvailable = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(ApplicationContext) != ConnectionResult.Success;
            }
            catch
            { }

            // Uses the legacy plugin for exactly API 23 or when Play Services is unavailable; for
            // example, API 30 with a Success result gets GeoLocationPlugin.
            IGeoLocationPlugin geoLocation = (Build.VERSION.SdkInt == BuildVersionCodes.M || isPlayServicesNotAvailable) ? new GeoLocationLegacyPlugin() : new GeoLocationPlugin();
            Mvx.IoCProvider.RegisterSingleton<IGeoLocationPlugin>(geoLocation);
            Mvx.IoCProvider.RegisterSingleton<INavigationPlugin>(new NavigationPlugin());
            Mvx.IoCProvider.RegisterSingleton<IOpenExternalPlugin>(new OpenExternalPlugin());
            Mvx.IoCProvider.RegisterSingleton<INotificationPlugin>(new NotificationPlugin());
            // Base plugin loading runs only after all custom singletons above are registered.
            base.LoadPlugins(pluginManager);
        }
        protected override IEnumerable<Assembly> AndroidViewAssemblies
        {
            get
            {
                // Adds the assemblies containing MvxRecyclerView and MvxListView to the default
                // view assemblies.
                var toReturn = new List<Assembly>(base.AndroidViewAssemblies)
                {
                    typeof(MvxRecyclerView).Assembly,
                    typeof(MvxListView).Assembly
                };
                return toReturn;
            }
        }

        public static void AddViewModelMapping<TViewModel>(Activity activity)
        {
            // Overwrites an existing entry, because Dictionary.Add would throw on a duplicate key.
            if (ViewModelActivityMap.ContainsKey(typeof(TViewModel)))
            {
                ViewModelActivityMap[typeof(TViewModel)] = activity;
            }
            else
            {
                ViewModelActivityMap.Add(typeof(TViewModel), activity);
            }
        }

        public static void RemoveViewModelMapping<TViewModel>()
        {
            // Removing a missing key just returns false, so repeated removal does no harm.
            ViewModelActivityMap.Remove(typeof(TViewModel));
        }

        public static Activity GetActivityByViewModel(Type viewModelType)
        {
            // Returns null for view model types that have no mapped activity.
            if (!ViewModelActivityMap.ContainsKey(viewModelType)) {
                return null;
            }
            return ViewModelActivityMap[viewModelType];
        }

        public static int ViewModelStackCount()
        {
            // Counts mapped view model types, one entry per type, not every activity ever
            // registered.
            return ViewModelActivityMap?.Count ?? 0;
        }
    }
}
