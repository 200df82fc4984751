using Android.App;
using Android.OS;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid.Views
{
	/// <summary>
	/// Map screen: the view model takes the locations the tour details left in the temporary
	/// cache in its Init, which MvvmCross calls as it loads it; the base hands on its resume. The
	/// map drawing is not among the shipped layouts.
	/// </summary>
	[Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class MapView : CompatViewBase<MapViewModel>
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
		}
	}
}
