/*
 * Declares the activity for the core activity-details view model. It adds nothing of its own, so
 * layout, binding and behaviour all come from ActivityBaseDetailsView, closed over the alias for
 * that view model.
 */
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid.Bindings;
using AndroidX.AppCompat.App;
using MvvmCross;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Droid.Extensions;
using Ixrono.Argus.App.Droid.Controls;
using Android.App;
using ArgusActivityDetailsViewModel = Ixrono.Argus.App.Core.ViewModels.ActivityDetailsViewModel;
using AndroidX.AppCompat.Widget;

namespace Ixrono.Argus.App.Droid.Views
{
	/// <summary>
	/// AdjustResize shrinks the window when the soft keyboard opens. Because the activity handles
	/// orientation and screen-size changes itself, rotation does not recreate it.
	/// </summary>
	[Activity(WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class ActivityDetailsView : ActivityBaseDetailsView<ArgusActivityDetailsViewModel>
	{
	}
}
