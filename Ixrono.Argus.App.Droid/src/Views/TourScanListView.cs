/*
 * Shows the TourScanListView layout for TourScanListViewModel and only passes that layout id to
 * CompatViewBase.
 */
using Android.App;
using Android.Content.PM;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid.Controls;

namespace Ixrono.Argus.App.Droid.Views
{
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class TourScanListView : CompatViewBase<TourScanListViewModel>
    {
        public TourScanListView() : base(Resource.Layout.TourScanListView)
        {

        } 
    }
}
