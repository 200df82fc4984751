/*
 * Tour details screen built from its layout by the base. Its own code passes permission results on
 * to the app-info plugin.
 */
using Android.App;
using MvvmCross;
using MvvmCross.Platforms.Android.Views;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Plugins;

namespace Ixrono.Argus.App.Droid.Views
{
	[Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class TourDetailsView : CompatViewBase<TourDetailsViewModel>
	{
		public TourDetailsView() : base(Resource.Layout.activity_tourdetails)
		{
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			// Only granted names are forwarded, together with the request code, and the plugin's
			// reply is not used here.
			var allowedPermissions = GetGrantedPermissions(permissions, grantResults);
			Mvx.IoCProvider.Resolve<IAppInfoPlugin>().PermissionsReceived(allowedPermissions, requestCode);
		}
	}
}
