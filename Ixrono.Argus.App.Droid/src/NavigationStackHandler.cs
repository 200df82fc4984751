/*
 * Handles a clear-backstack navigation hint by bringing the named screen to the front from the
 * application context. The hint's view name is mapped to an activity type. That activity is then
 * started with flags that reuse an existing instance and remove everything above it.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Ixrono.Argus.App.Core.Models;
using Ixrono.Argus.App.Droid.Views;

namespace Ixrono.Argus.App.Droid
{
    public class NavigationStackHandler
    {
        private readonly Context _applicationcontext;

        public NavigationStackHandler(Context applicationcontext)
        {
            _applicationcontext = applicationcontext;
        }

        public async Task<bool> HandleClearBackstackHint(ClearBackstackHint clearBackstackHint)
        {
            var intent = new Intent(_applicationcontext, GetViewType(clearBackstackHint.View));
            // ClearTop finishes the activities above an existing instance, and SingleTop reuses
            // that instance instead of recreating it. NewTask is required because the context is
            // the application, not an activity. Example: the stack Main, TourDetails,
            // ActivityDetails given TourDetailsView ends as Main, TourDetails. If no instance
            // exists, a new one is started.
            intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.NewTask | ActivityFlags.ClearTop);
            _applicationcontext.StartActivity(intent);
            // The result is always true; it does not report whether the activity actually
            // appeared.
            return await Task.FromResult(true);
        }

        private static Type GetViewType(string viewName)
        {
            // Names must match the activity class names exactly; any unknown name, including null,
            // falls back to MainView.
            return viewName switch
            {
                nameof(ActivityDetailsView) => typeof(ActivityDetailsView),
                nameof(TourDetailsView) => typeof(TourDetailsView),
                nameof(ActivityValidationView) => typeof(ActivityValidationView),
                nameof(AddCargoView) => typeof(AddCargoView),
                nameof(EcmrActivityDetailsView) => typeof(EcmrActivityDetailsView),
                nameof(EcmrConfirmView) => typeof(EcmrConfirmView),
                nameof(EulaView) => typeof(EulaView),
                nameof(FinishTourView) => typeof(FinishTourView),
                nameof(LoginView) => typeof(LoginView),
                nameof(PeekActivityDetailsView) => typeof(PeekActivityDetailsView),
                nameof(SelectVehicleView) => typeof(SelectVehicleView),
                nameof(CargoScanView) => typeof(CargoScanView),
                nameof(CargoScanListView) => typeof(CargoScanListView),
                nameof(TourScanView) => typeof(TourScanView),
                nameof(TourScanListView) => typeof(TourScanListView),
                _ => typeof(MainView)
            };
        }
    }
}
