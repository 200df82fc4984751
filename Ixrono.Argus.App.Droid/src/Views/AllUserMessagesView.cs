/*
 * Activity listing all user messages from view_all_user_messag, with no action bar and resizing
 * when the keyboard opens. The base sets the layout and toolbar.
 */
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.App;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid.Views
{
	[Android.App.Activity(Theme = "@style/NoActionBar", WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
	public class AllUserMessagesView : CompatViewBase<AllUserMessagesViewModel>
	{
		public AllUserMessagesView() : base(Resource.Layout.view_all_user_messag)
		{
		}
	}
}
