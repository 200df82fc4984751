/*
 * Details activity for the peek view model. Everything comes from ActivityBaseDetailsView, and
 * rotation does not recreate it.
 */
using Android.App;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid.Views
{
	[Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class PeekActivityDetailsView : ActivityBaseDetailsView<PeekActivityDetailsViewModel>
	{
	} 
}
