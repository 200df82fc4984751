/*
 * Posts two kinds of Android notifications, user messages and traffic information, and cancels
 * traffic notifications on request. Notification ids live in two static collections shared by
 * every instance: user message codes count up from 1, and traffic codes count down from -1 with
 * the time each was posted. The notification manager is fetched and stored only when something is
 * shown, so the removal methods cancel nothing before the first Show call. On API 26 and later
 * each kind has its own channel, created once and then reused, and each traffic item is also read
 * aloud.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Speech.Tts;
using AndroidX.Core.App;
using Java.Util;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Localization;
using Newtonsoft.Json;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Plugins.Droid.Receivers;
using Ixrono.Argus.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Plugins.Droid
{
    public class NotificationPlugin : INotificationPlugin
    {
        #region Constants
        /// <summary>
        /// Each kind of notification is posted on its own channel on API 26 and later.
        /// </summary>
        private const string UserMessageChannelId = "com.app2track.usermessages";
        private const string TrafficInformationChannelId = "com.app2track.trafficinformation";
        /// <summary>
        /// Extra keys under which GetBroadcastPendingIntent stores the message as JSON and its
        /// request code.
        /// </summary>
        public const string UserMessageExtraData = "UserMessageData";
        public const string UserMessageRequestCode = "UserMessageRequestCode";
        #endregion

        #region Properties
        private NotificationManager _notificationManager;
        private NotificationChannel _userMessageNotificationChannel;
        private NotificationChannel _trafficInformationNotificationChannel;

        /// <summary>
        /// Static, so codes stay unique across instances of this plugin.
        /// </summary>
        public static List<int> UserMessageRequestCodes = new List<int>();
        /// <summary>
        /// Maps each traffic notification id to the local time it was posted, which
        /// RemoveNotifications uses to find old ones.
        /// </summary>
        public static Dictionary<int, DateTime> TrafficRequestCodes = new Dictionary<int, DateTime>();

        #endregion

        #region Methods
        public void RemoveAllTrafficNotifications()
        {
            // Until a notification has been shown the manager is null, and then the dictionary is
            // left as it is too.
            if (_notificationManager != null)
            {
                foreach (var trafficRequestCode in TrafficRequestCodes)
                {
                    _notificationManager.Cancel(trafficRequestCode.Key);

                }

                TrafficRequestCodes.Clear();
            }
        }

        public void ShowUserMessage(UserMessage userMessage)
        {
            // Codes come from the list's size, giving 1, 2, 3 and so on, because this method only
            // adds to it. The same number serves as the notification id and as the request code of
            // all three pending intents.
            var requestCode = UserMessageRequestCodes.Count + 1;
            UserMessageRequestCodes.Add(requestCode);

            Context currentContext = Mvx.IoCProvider.Resolve<IMvxAndroidGlobals>().ApplicationContext;
            // A tap on the body and the Show action both target ShowBroadCastReceiver with the
            // same request code, so they resolve to one pending intent; MarkAsRead differs by
            // receiver class.
            PendingIntent pendingIntent = GetBroadcastPendingIntent(currentContext, typeof(ShowBroadCastReceiver), userMessage, requestCode);
            AndroidX.Core.App.NotificationCompat.Action actionHide = CreateAction(currentContext, typeof(MarkAsReadBroadCastReceiver), userMessage, requestCode, "MarkAsRead".Translate());
            AndroidX.Core.App.NotificationCompat.Action actionShow = CreateAction(currentContext, typeof(ShowBroadCastReceiver), userMessage, requestCode, "Show".Translate());

            var notificationBuilder = new NotificationCompat.Builder(currentContext, UserMessageChannelId)
                .SetContentTitle("UserMessageNotificationTitle".Translate())
                .SetContentIntent(pendingIntent)
                .SetContentText(userMessage.CustomMessage)
                .SetSmallIcon(Mvx.IoCProvider.Resolve<IApplicationSettings>().AndroidNotificationIcon)
                .SetLargeIcon(BitmapFactory.DecodeResource(currentContext.Resources, Mvx.IoCProvider.Resolve<IApplicationSettings>().AndroidLauncherIcon))
                .SetAutoCancel(true)
                .AddAction(actionHide)
                .AddAction(actionShow)
                .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification));

            // Fetched on each call and kept for the removal methods.
            _notificationManager = currentContext.GetSystemService(Context.NotificationService) as NotificationManager;

            // Android 8.0+ use NotificationChannel (alpha has no icons or sound!)
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // The existing channel is looked up first, so it is created only once per device.
                _userMessageNotificationChannel = _notificationManager?.GetNotificationChannel(UserMessageChannelId);
                if (_userMessageNotificationChannel == null)
                {
                    _userMessageNotificationChannel = new NotificationChannel(UserMessageChannelId, "UserMessage".TranslateToUpper(), NotificationImportance.High)
                    {
                        Description = "UserMessage".Translate(),
                    };

                    _notificationManager?.CreateNotificationChannel(_userMessageNotificationChannel);
                }

                notificationBuilder.SetChannelId(UserMessageChannelId);
            }

            Notification notification = notificationBuilder.Build();
            // Posting with an id that is already in use replaces that notification.
            _notificationManager?.Notify(requestCode, notification);
        }

        private AndroidX.Core.App.NotificationCompat.Action CreateAction(Context context, Type type, UserMessage userMessage, int requestCode, string actionText)
        {
            PendingIntent pendingIntent = GetBroadcastPendingIntent(context, type, userMessage, requestCode);
            return new AndroidX.Core.App.NotificationCompat.Action(Mvx.IoCProvider.Resolve<IApplicationSettings>().AndroidNotificationIcon, actionText, pendingIntent);
        }

        private PendingIntent GetBroadcastPendingIntent(Context context, Type type, UserMessage userMessage, int requestCode)
        {
            var intent = new Intent(context, type);
            intent.PutExtra(UserMessageExtraData, JsonConvert.SerializeObject(userMessage));
            intent.PutExtra(UserMessageRequestCode, requestCode);
            // UpdateCurrent keeps one pending intent per receiver class and request code and
            // refreshes its extras.
            return PendingIntent.GetBroadcast(context, requestCode, intent, PendingIntentFlags.UpdateCurrent);
        }

        private PendingIntent GetSimpleBroadcastPendingIntent(Context context, Type type, int requestCode)
        {
            var intent = new Intent(context, type);
            // Carries no extras; only the receiver class and the request code tell these pending
            // intents apart.
            return PendingIntent.GetBroadcast(context, requestCode, intent, PendingIntentFlags.UpdateCurrent);
        }

        public void ShowTrafficInformation(List<Models.TrafficInformation> trafficInformations)
        {
            foreach (var trafficInformation in trafficInformations)
            {
                // The next id is one below the lowest in use, e.g. keys {-1, -3} give -4, so ids
                // freed by removal are not reused while lower ones remain, and the negative ids
                // stay apart from the user messages' ids and request codes.
                var requestCode = TrafficRequestCodes.Count == 0 ? -1 : TrafficRequestCodes.Keys.Min() - 1;
                // The posting time is stored so RemoveNotifications can compare against it.
                TrafficRequestCodes.Add(requestCode, DateTime.Now);

                var currentContext = Mvx.IoCProvider.Resolve<IMvxAndroidGlobals>().ApplicationContext;
                PendingIntent pendingIntent = GetSimpleBroadcastPendingIntent(currentContext, typeof(ShowBroadCastReceiver), requestCode);

                var notificationBuilder = new NotificationCompat.Builder(currentContext, TrafficInformationChannelId)
                .SetContentTitle(trafficInformation.Message)
                .SetContentIntent(pendingIntent)
                .SetContentText(trafficInformation.GetContent())
                .SetSmallIcon(Mvx.IoCProvider.Resolve<IApplicationSettings>().AndroidNotificationIcon)
                .SetLargeIcon(BitmapFactory.DecodeResource(currentContext.Resources, GetLargeIcon(trafficInformation.Type)))
                .SetAutoCancel(true)
                .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Alarm))
                ;

                _notificationManager = currentContext.GetSystemService(Context.NotificationService) as NotificationManager;

                // Android 8.0+ use NotificationChannel (alpha has no icons or sound!)
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    _trafficInformationNotificationChannel = _notificationManager?.GetNotificationChannel(TrafficInformationChannelId);
                    if (_trafficInformationNotificationChannel == null)
                    {
                        _trafficInformationNotificationChannel = new NotificationChannel(TrafficInformationChannelId, "TrafficInformation".TranslateToUpper(), NotificationImportance.High)
                        {
                            Description = "TrafficInformation".Translate(),
                        };

                        _notificationManager?.CreateNotificationChannel(_trafficInformationNotificationChannel);
                    }

                    notificationBuilder.SetChannelId(TrafficInformationChannelId);
                }

                Notification notification = notificationBuilder.Build();
                _notificationManager?.Notify(requestCode, notification);

                // Each item's message is also spoken, after its notification has been posted.
                Mvx.IoCProvider.Resolve<ITextToSpeechService>().SpeechText(trafficInformation.Message);
            }
        }

        private int GetLargeIcon(TrafficInfoType trafficInfoType)
        {
            var applicationSettings = Mvx.IoCProvider.Resolve<IApplicationSettings>();
            // Types without an entry in TrafficInfoIcons fall back to the launcher icon.
            if (applicationSettings.TrafficInfoIcons.TryGetValue(trafficInfoType, out var icon))
            {
                return (int)icon;
            }

            return applicationSettings.AndroidLauncherIcon;
        }

        /// <summary>
        /// There is no await inside, so the work runs synchronously and an already completed task
        /// is returned.
        /// </summary>
        public async Task RemoveNotifications(int activeInSeconds = 0)
        {
            // An entry is removed when its post time plus activeInSeconds is before now. With 60,
            // one posted 90 s ago goes and one posted 30 s ago stays, and the default 0 removes
            // every entry posted before this call. Ids are collected into a list first, because
            // removing from the dictionary while enumerating it would throw.
            var ids = TrafficRequestCodes.Where(x => x.Value.AddSeconds(activeInSeconds) < DateTime.Now).Select(x => x.Key).ToList();
            foreach (var id in ids)
            {
                // Entries leave the dictionary even when no manager is set, unlike in
                // RemoveAllTrafficNotifications.
                _notificationManager?.Cancel(id);
                TrafficRequestCodes.Remove(id);
            }
        }

        #endregion
    }
}
