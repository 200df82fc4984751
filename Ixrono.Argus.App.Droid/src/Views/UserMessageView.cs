/*
 * Conversation screen that hands its view model two callbacks: one scrolls the message list to the
 * newest entry, the other drops the keyboard and input focus.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid.Controls;
using Ixrono.Argus.App.Droid.Extensions;

namespace Ixrono.Argus.App.Droid.Views
{
	[Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class UserMessageView : CompatViewBase<UserMessageViewModel>
	{
		public UserMessageView() : base(Resource.Layout.view_user_messag)
		{
		}
		protected override void OnStart()
		{
			base.OnStart();

			// These are reassigned on every start, replacing whatever callbacks the view model
			// held.
			ViewModel.LoadUserMessageToBottom = LoadToBottom;
			ViewModel.ClearFocus = ClearFocus;
		}

		public void LoadToBottom()
		{
			var messageslist = FindViewById<MvxRecyclerView>(Resource.Id.messagesview);

			if (ViewModel.Messages?.Count > 0)
			{
				// The last index is Count - 1, so with 5 messages the list scrolls to position 4.
				// A null or empty list skips the scroll.
				messageslist?.SmoothScrollToPosition(ViewModel.Messages.Count - 1);
			}
		}

		private void ClearFocus()
		{
			var UserMessage = FindViewById<UsermessageEditTextView>(Resource.Id.NoteEditText);

			if (UserMessage != null)
			{
				this.HideKeyboard(UserMessage.InputField);
				UserMessage.InputField.ClearFocus();
			}
		}
	}
}
