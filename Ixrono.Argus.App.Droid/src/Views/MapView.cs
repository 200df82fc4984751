using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Droid.Views
{
	/// <summary>
	/// Map screen: the view model takes the locations the tour details left in the temporary
	/// cache in its Init, which MvvmCross calls as it loads it; the base hands on its resume. The
	/// layout lists the next stop, the later stops and the driven track as coordinates, written
	/// again when the view model raises Changed (a new location) or loads the track.
	/// </summary>
	[Activity(ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class MapView : CompatViewBase<MapViewModel>
	{
		public MapView() : base(Resource.Layout.view_map)
		{
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			Draw();
			ViewModel.PropertyChanged += (sender, e) =>
			{
				if (e.PropertyName == nameof(MapViewModel.Changed) || e.PropertyName == nameof(MapViewModel.TourUpdates))
				{
					Draw();
				}
			};
		}

		private void Draw()
		{
			FindViewById<TextView>(Resource.Id.mapNextLocation).Text = Format(new[] { ViewModel.NextActivityLocation });
			FindViewById<TextView>(Resource.Id.mapFutureLocations).Text = Format(ViewModel.FutureLocations);
			FindViewById<TextView>(Resource.Id.mapTourUpdates).Text = Format(ViewModel.TourUpdates?.Select(u => u.Location));
		}

		/// <summary>
		/// One "latitude, longitude" line per location, e.g. "51.885, 4.43"; missing ones are left out.
		/// </summary>
		private static string Format(IEnumerable<Location> locations) =>
			string.Join("\n", (locations ?? Enumerable.Empty<Location>()).Where(l => l != null)
				.Select(l => string.Format(CultureInfo.InvariantCulture, "{0}, {1}", l.Latitude, l.Longitude)));
	}
}
