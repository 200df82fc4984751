/*
 * Marks a user message as read from a broadcast intent, cancels its notification, and then opens
 * the message screen. The message JSON comes from the "UserMessageData" extra and the notification
 * id from "UserMessageRequestCode". The status update and the cancel match the mark-as-read
 * receiver.
 */
using Android.App;
using Android.Content;
using MvvmCross;
using MvvmCross.Navigation;
using Newtonsoft.Json;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.App.Plugins.Droid.Receivers
{
    [BroadcastReceiver(Enabled = true, Exported = false), IntentFilter(new[] { "com.app2track" })]
	public class ShowBroadCastReceiver : BroadcastReceiver
    {
        private readonly IUserMessageRestService _userMessageRestService;

        public ShowBroadCastReceiver()
        {
            // Resolved when Android constructs the receiver, so IUserMessageRestService must
            // already be registered.
            _userMessageRestService = Mvx.IoCProvider.Resolve<IUserMessageRestService>();
        }

        public override async void OnReceive(Context context, Intent intent)
        {
            var notificationManager = context.GetSystemService(Context.NotificationService) as NotificationManager;
            if (notificationManager == null) 
                return;

            var serializedUserMessage = intent.GetStringExtra("UserMessageData");
            if (serializedUserMessage == null)
                return;

            var userMessage = JsonConvert.DeserializeObject<UserMessage>(serializedUserMessage);
            userMessage.Status = UserMessageStatus.Read;
            // Navigation happens only after the update has finished. If the update throws, neither
            // the cancel nor the navigation runs.
            await _userMessageRestService.UpdateUserMessage(userMessage);

            var requestCode = intent.GetIntExtra("UserMessageRequestCode", 0);
            notificationManager.Cancel(requestCode);
            
            // Passes the already-updated message object, so the view model receives it with Read
            // status.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<UserMessageViewModel, UserMessageParameter>(new UserMessageParameter
            {
                Message = userMessage
            });
        }
    }
}
