using Android.App;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid.Views
{
	/// <summary>
	/// Sub-settings screen opened from the menu: the follow-me toggle and the screen's other
	/// commands.
	/// </summary>
	[Activity(ConfigurationChanges = DefaultConfigSettings)]
	public class SubSettingsView : CompatViewBase<SubSettingsViewModel>
	{
		public SubSettingsView() : base(Resource.Layout.view_sub_settings)
		{
		}
	}
}
