/*
 * Login screen that, once created, asks for location and then storage permission through the
 * app-info plugin. A denied answer becomes an error shown by the view model.
 */
using Android.App;
using Android.OS;
using Android.Views;
using MvvmCross;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Plugins;

namespace Ixrono.Argus.App.Droid.Views
{
	[Activity(Theme = "@style/NoActionBar", WindowSoftInputMode = SoftInput.AdjustResize)]
	public class LoginView : CompatViewBase<LoginViewModel>
	{
		public LoginView() : base(Resource.Layout.activity_login)
		{
		}

		protected override async void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// The storage request starts only after the location request's task completes.
			// Permission here is the plugin's enum, which is why the callback below spells out the
			// Android type.
			await Mvx.IoCProvider.Resolve<IAppInfoPlugin>().RequestAndWaitForPermission(Permission.Location);
			await Mvx.IoCProvider.Resolve<IAppInfoPlugin>().RequestAndWaitForPermission(Permission.Storage);
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
		{
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			var allowedPermissions = GetGrantedPermissions(permissions, grantResults);
			// The plugin reports which permission type this request code belonged to and whether
			// it was granted. Each denied type gets its own error key.
			var receivedPermission = Mvx.IoCProvider.Resolve<IAppInfoPlugin>().PermissionsReceived(allowedPermissions, requestCode);

			if ((receivedPermission.Type == PermissionType.Storage) && !receivedPermission.IsGranted)
				ViewModel.ShowError("AccessDeniedStorage");
			
			if ((receivedPermission.Type == PermissionType.Location) && !receivedPermission.IsGranted)
				ViewModel.ShowError("AccessDeniedLocation");
		}
	}
}
