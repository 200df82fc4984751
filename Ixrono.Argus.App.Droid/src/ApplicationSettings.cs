/*
 * Supplies Android-specific application settings: a fixed update period, service base addresses,
 * the platform, resource ids for icons and the dialog theme, and two persisted objects.
 * AppSettings and Configuration are loaded lazily on first read from the file storage service,
 * which is resolved through the MvvmCross IoC container, and then cached in fields. Setting either
 * one writes it to storage before updating the cache, so later reads return the assigned object
 * without reloading.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Argus.App.Core.Utils;

namespace Ixrono.Argus.App.Droid
{
    public class ApplicationSettings : IApplicationSettings
    {
        /// <summary>
        /// Cached copy of the persisted settings; null until the first get or set.
        /// </summary>
        private AppSettings _settings;
        private AppConfiguration _configuration;

        public TimeSpan UpdatePeriod => TimeSpan.FromMinutes(2.0);

        public string ProdUrl => "https://api.tracking-service.example";

        public string TestUrl => "https://test-api.tracking-service.example";

        public string StagingUrl => "https://stg-api.tracking-service.example";

        public string BetaUrl => "https://beta-api.tracking-service.example";

        public Platform Platform => Platform.Android;

        public AppSettings AppSettings
        {
            get
            {
                // On first read, asks storage for a stored AppSettings and passes a new instance
                // as the default; while the cached value is non-null, storage is not read again.
                return _settings ??= Mvx.IoCProvider.Resolve<IFileStorageService>().RetrieveObject<AppSettings>(null, new AppSettings(), false);
            }
            set
            {
                // Storing comes before caching, so if StoreObject throws, the cached value stays
                // unchanged.
                Mvx.IoCProvider.Resolve<IFileStorageService>().StoreObject(value);
                _settings = value;
            }
        }

        public AppConfiguration Configuration
        {
            get
            {
                // Same lazy load-and-cache pattern as AppSettings, with a new AppConfiguration as
                // the default.
                return _configuration ??= Mvx.IoCProvider.Resolve<IFileStorageService>().RetrieveObject<AppConfiguration>(null, new AppConfiguration(), false);
            }
            set
            {
                Mvx.IoCProvider.Resolve<IFileStorageService>().StoreObject(value);
                _configuration = value;
            }
        }

        public string ApplicationName => "App2Track";

        public int AndroidNotificationIcon => Resource.Drawable.ic_stat_notifications;

        public int AndroidLauncherIcon => Resource.Drawable.ic_launcher;

        public int CustomDialogTheme => Resource.Style.Dialog;

        public Dictionary<TrafficInfoType, object> TrafficInfoIcons
        {
            get
            {
                // A new dictionary is built on every read, so callers can change it without
                // affecting other callers; the values are Android drawable resource ids boxed as
                // object.
                return new Dictionary<TrafficInfoType, object>
                {
                    {TrafficInfoType.Accident,              Resource.Drawable.map_rollover_incident_accident},
                    {TrafficInfoType.IncidentAccident,      Resource.Drawable.map_rollover_incident_accident_warning},
                    {TrafficInfoType.IncidentCurrentCondition,   Resource.Drawable.map_rollover_incident_disabled_vehicle},
                    {TrafficInfoType.Obstruction,           Resource.Drawable.map_rollover_incident_obstruction},
                    {TrafficInfoType.RoadHazard,            Resource.Drawable.map_rollover_incident_hazard}
                };
            }
        }
    }
}
