using Android.App;
using MvvmCross.Platforms.Android.Views;

namespace Ixrono.Argus.App.Droid.Views
{
	/// <summary>
	/// Plain activity with no view model type of its own and no added behaviour.
	/// </summary>
	[Activity]
	public class NotificationView : MvxActivity
	{
		protected override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}
	}
}
