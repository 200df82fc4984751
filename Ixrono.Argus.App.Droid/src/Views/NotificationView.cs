using Android.App;
using MvvmCross.Platforms.Android.Views;

namespace Ixrono.Argus.App.Droid.Views
{
	/// <summary>
	/// Plain activity with no view model type of its own; its resume is handed on to the view
	/// model, which decides where the notification leads.
	/// </summary>
	[Activity]
	public class NotificationView : MvxActivity
	{
		protected override void OnCreate(Android.OS.Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		protected override void OnResume()
		{
			base.OnResume();
			(ViewModel as Ixrono.Argus.App.Core.Interfaces.IViewModel)?.OnResume();
		}
	}
}
