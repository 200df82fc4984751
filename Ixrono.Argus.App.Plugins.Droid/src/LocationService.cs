/*
 * Runs location tracking as an Android foreground service. OnStartCommand either stops tracking
 * when it receives StopForegroundAction, or starts the MvvmCross location watcher and shows the
 * ongoing notification. Each reading that passes the null and accuracy checks is converted and
 * handed to the registered IGeoLocationPlugin through NotifyLocationUpdate. A two-second watchdog
 * timer shares _lastLocationReceived with the reading callback: the timer adds to it and each
 * reading resets it. When the counter grows past twice the update interval, the watcher is stopped
 * and started again, and watcher errors lead to the same restart.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.Core.App;
using Java.Lang;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.ViewModels;
using System;
using MvvmCross;
using MvvmCross.Plugin.Location;
using MvvmCross.Platforms.Android;

namespace Ixrono.Argus.App.Plugins.Droid
{
    [Service]
    public class LocationService : Service
    {
        /// <summary>
        /// Intent action that makes OnStartCommand shut tracking down and stop the service instead
        /// of starting it.
        /// </summary>
        public const string StopForegroundAction = "StopForegroundAction";
        private const string NotificationChannelId = "a2t.getlocationbackground";

        // Interval is in seconds
        private volatile int _lastLocationReceived;
        private System.Threading.Timer _locationUpdateTimer;

        public override StartCommandResult OnStartCommand(Intent intent, [Android.Runtime.GeneratedEnum] StartCommandFlags flags, int startId)
        {
            if (intent != null && intent.Action == StopForegroundAction)
            {
                StopLocationTracker();

                // Removes the foreground state and its notification before the service stops
                // itself for this start id.
                this.StopForeground(true);
                this.StopSelfResult(startId);
            }
            else
            {
                StartLocationTracker();

                // From API 26 the notification needs a channel; below it a blank notification is
                // used.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    CreateNotificationChannel();
                }
                else
                {
                    this.StartForeground(1, new Notification());
                }
            }

            return base.OnStartCommand(intent, flags, startId);
        }

        public override IBinder OnBind(Intent intent)
        {
            // Null means the service cannot be bound; it runs only through StartService or
            // StartForegroundService.
            return null;
        }

        public override void OnDestroy()
        {
            // Covers a destroy that arrives without StopForegroundAction, such as StopService from
            // GeoLocationPlugin.Stop.
            StopLocationTracker();
            this.StopForeground(true);

            base.OnDestroy();
        }

        private void StartLocationTracker()
        {
            _lastLocationReceived = 0;
            // A restart replaces the timer, so the previous one is disposed first.
            _locationUpdateTimer?.Dispose();
            // Ticks at once and then every two seconds, adding 2 each time. With UpdateTimeMs 5000
            // the limit is 5 * 2 = 10, so the sixth tick without a reading, at about 10 s, reaches
            // 12 and restarts tracking. Integer division drops fractions, so 5999 also gives 5.
            _locationUpdateTimer = new System.Threading.Timer((e) =>
            {
                var seconds = Mvx.IoCProvider.Resolve<IGeoLocationPlugin>().UpdateTimeMs / 1000;
                if (System.Threading.Interlocked.Add(ref _lastLocationReceived, 2) > seconds * 2)
                {
                    RestartLocationTracker(null);
                }
            }, null, TimeSpan.Zero, TimeSpan.FromSeconds(2));

            // A running watcher is stopped first so that it is restarted with the options below.
            var locationWatcher = Mvx.IoCProvider.Resolve<IMvxLocationWatcher>();
            if (locationWatcher.Started)
            {
                locationWatcher.Stop();
            }

            var options = new MvxLocationOptions
            {
                Accuracy = MvvmCross.Plugin.Location.MvxLocationAccuracy.Fine,
                TimeBetweenUpdates = TimeSpan.FromMilliseconds(Mvx.IoCProvider.Resolve<IGeoLocationPlugin>().UpdateTimeMs),
                MovementThresholdInM = 0,
                TrackingMode = MvxLocationTrackingMode.Foreground,
            };
            // RestartLocationTracker also serves as the error callback, so a watcher error
            // restarts tracking and its code is logged.
            locationWatcher.Start(options, GeoLocationRetrieved, RestartLocationTracker);
        }

        private void StopLocationTracker()
        {
            try
            {
                var locationWatcher = Mvx.IoCProvider.Resolve<IMvxLocationWatcher>();
                if (locationWatcher.Started)
                {
                    locationWatcher.Stop();
                }

                // Exceptions from stopping the watcher or disposing the timer are swallowed, so
                // callers never see them.
                if (_locationUpdateTimer != null)
                {
                    _locationUpdateTimer.Dispose();
                    _locationUpdateTimer = null;
                }
            }
            catch { }
        }

        private void RestartLocationTracker(MvxLocationError error)
        {
            try
            {
                var locationWatcher = Mvx.IoCProvider.Resolve<IMvxLocationWatcher>();
                if (locationWatcher.Started)
                {
                    // Stopping disposes the watchdog timer; StartLocationTracker then resets the
                    // counter and creates a new one.
                    StopLocationTracker();
                }

                StartLocationTracker();

                // A null error means the watchdog timer triggered the restart.
                var msg = error == null ? "we detected missing updates" : "we received the following error: " + error.Code;
                Mvx.IoCProvider.Resolve<ILogRestService>().LogInfo("Location service restarted because " + msg);
            }
            catch { }
        }

        private void GeoLocationRetrieved(MvxGeoLocation locationReceived)
        {
            if (locationReceived?.Coordinates == null)
            {
                Mvx.IoCProvider.Resolve<ILogRestService>().LogError($"Received location was null at {locationReceived?.Timestamp:s}");
                return;
            }

            // The reset comes before the accuracy check, so inaccurate readings still keep the
            // watchdog from restarting, while null readings returned above do not.
            _lastLocationReceived = 0;

            // Readings with accuracy above 60 are dropped; 60 itself passes.
            if (locationReceived.Coordinates.Accuracy > 60)
            {
                Mvx.IoCProvider.Resolve<ILogRestService>().LogInfo($"Ignored inaccurate location at {locationReceived.Timestamp:s} (accuracy: {locationReceived.Coordinates.Accuracy:N0})");
                return;
            }

            // Speed is multiplied by 3.6 (10 gives 36), and a null speed or heading becomes 0.
            var location = new Ixrono.Argus.Models.Location
            {
                Bearing = locationReceived.Coordinates.Heading ?? 0,
                Speed = (locationReceived.Coordinates.Speed ?? 0) * 3.6,
                Latitude = locationReceived.Coordinates.Latitude,
                Longitude = locationReceived.Coordinates.Longitude
            };
            Mvx.IoCProvider.Resolve<IGeoLocationPlugin>().NotifyLocationUpdate(location);
        }

        private void CreateNotificationChannel()
        {
            try
            {
                var channel = new NotificationChannel(NotificationChannelId, "App2Track", NotificationImportance.High);

                var notificationManager = ApplicationContext?.GetSystemService(Context.NotificationService) as NotificationManager;
                if (notificationManager == null)
                {
                    return;
                }

                notificationManager.CreateNotificationChannel(channel);

                var translator = Mvx.IoCProvider.Resolve<IMvxAndroidViewModelRequestTranslator>();
                var request = MvxViewModelRequest.GetDefaultRequest(typeof(NotificationViewModel));

                Context currentContext = Mvx.IoCProvider.Resolve<IMvxAndroidGlobals>().ApplicationContext;
                var intent = translator.GetIntentFor(request);
                // A tap opens the view MvvmCross maps to NotificationViewModel; UpdateCurrent
                // makes a matching pending intent take this intent's extras.
                PendingIntent pendingIntent = PendingIntent.GetActivity(currentContext, 666, intent, PendingIntentFlags.UpdateCurrent);

                // The notification is ongoing, so the user cannot swipe it away while the service
                // runs.
                var notificationBuilder = new NotificationCompat.Builder(this.ApplicationContext, NotificationChannelId)
                    .SetOngoing(true)
                    .SetChannelId(NotificationChannelId)
                    .SetCategory(Notification.CategoryService)
                    .SetPriority((int)NotificationImportance.High)
                    .SetContentIntent(pendingIntent)
                    .SetContentTitle("ApplicationName".Translate())
                    .SetContentText("NotificationCallBackMessage".Translate())
                    .SetSmallIcon(Mvx.IoCProvider.Resolve<IApplicationSettings>().AndroidNotificationIcon)
                    .SetLargeIcon(BitmapFactory.DecodeResource(this.ApplicationContext.Resources, Mvx.IoCProvider.Resolve<IApplicationSettings>().AndroidLauncherIcon));
                Notification notification = notificationBuilder.Build();
                this.StartForeground(2, notification);
            }
            catch { }
        }
    }
}
