/*
 * Marks a user message as read from a broadcast intent, for example a notification action. It
 * reads the message JSON from the "UserMessageData" extra, sets its status to Read, sends it
 * through IUserMessageRestService and then cancels the notification whose id is in
 * "UserMessageRequestCode".
 */
using Android.App;
using Android.Content;
using MvvmCross;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using Newtonsoft.Json;

namespace Ixrono.Argus.App.Plugins.Droid.Receivers
{
    [BroadcastReceiver(Enabled = true, Exported = false), IntentFilter(new[] { "com.app2track" })]
	public class MarkAsReadBroadCastReceiver : BroadcastReceiver
    {
        private readonly IUserMessageRestService _userMessageRestService;

        public MarkAsReadBroadCastReceiver()
        {
            // The service is resolved when Android constructs the receiver, so it must already be
            // registered in the container.
            _userMessageRestService = Mvx.IoCProvider.Resolve<IUserMessageRestService>();
        }

        public override async void OnReceive(Context context, Intent intent)
        {
            var notificationManager = context.GetSystemService(Context.NotificationService) as NotificationManager;
            // Without a notification manager, the message is not updated either.
            if (notificationManager == null) 
                return;

            var serializedUserMessage = intent.GetStringExtra("UserMessageData");
            if (serializedUserMessage == null)
                return;

            var userMessage = JsonConvert.DeserializeObject<UserMessage>(serializedUserMessage);
            userMessage.Status = UserMessageStatus.Read;
            await _userMessageRestService.UpdateUserMessage(userMessage);

            var requestCode = intent.GetIntExtra("UserMessageRequestCode", 0);
            // The cancel runs only after the update has completed. If the update throws, the
            // notification stays. A missing id extra defaults to 0.
            notificationManager.Cancel(requestCode);
        }
    }
}
