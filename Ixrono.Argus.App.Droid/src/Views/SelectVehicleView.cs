/*
 * Vehicle selection screen. Given view_select_vehicle, the base supplies layout, toolbar and
 * keep-screen-on, and rotation does not recreate it.
 */
using Android.App;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid.Views
{
	[Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class SelectVehicleView : CompatViewBase<SelectVehicleViewModel>
	{
		public SelectVehicleView() : base(Resource.Layout.view_select_vehicle)
		{

		}
	}
}
