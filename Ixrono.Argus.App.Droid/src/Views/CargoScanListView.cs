/*
 * Cargo scan list screen. The base sets the view_cargo_list layout and toolbar, and rotation does
 * not recreate it.
 */
using Android.App;
using Android.Content.PM;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid.Views
{
	[Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class CargoScanListView : CompatViewBase<CargoScanListViewModel>
	{
		public CargoScanListView() : base(Resource.Layout.view_cargo_list)
		{
		}
	}
}
