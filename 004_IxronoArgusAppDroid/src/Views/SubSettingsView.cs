using Android.App;
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Droid.Views
{
	/// <summary>
	/// Sub-settings screen (follow-me) opened from the menu; its controls are not among the shipped
	/// layouts.
	/// </summary>
	[Activity(ConfigurationChanges = DefaultConfigSettings)]
	public class SubSettingsView : CompatViewBase<SubSettingsViewModel>
	{
	}
}
