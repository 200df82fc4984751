/*
 * Holds the scanned orders that the scan screen and its list screen work on, and turns them into a
 * new tour. Complete sends every scanned task id, together with the signed-in user, vehicle and
 * auto-accept setting, to the import service. On success it navigates to a fresh main screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class TourScanResult
    {
        public string Code { get; set; }
        public Guid Id { get; set; }
    }

    public class TourScanBaseViewModel : ViewModelSocketBase<List<TourScanResult>, Guid>
    {
        protected List<TourScanResult> ScannedOrders = new List<TourScanResult>();

        protected IImportRestService ImportRestService { get; } = Mvx.IoCProvider.Resolve<IImportRestService>();

        public IMvxCommand CompleteCommand { get; private set; }

        public override void Prepare(List<TourScanResult> parameter)
        {
            // A null parameter becomes an empty list, so the later Count checks never meet null.
            ScannedOrders = parameter ?? new List<TourScanResult>();
        }

        public override void Prepare()
        {
            base.Prepare();
            CompleteCommand = new MvxAsyncCommand(Complete);
        }

        private async Task Complete()
        {
            // With no scanned orders there is nothing to create, so no dialog is shown.
            if (ScannedOrders.Count == 0)
            {
                return;
            }

            var result = await ShowConfirmDialog("ConfirmTourCreate".Translate(), "Yes".Translate(), "No".Translate(), false);
            if (result == false)
            {
                return;
            }

            var tour = await ImportRestService.CreateTourFromTasks(ScannedOrders.Select(e => e.Id).ToList(), AuthenticationService.User.Id, AuthenticationService.Vehicle.Id, InternalSettings.AutoAcceptScannedTours);
            // A null tour counts as a failure: an error is shown and the user stays on this screen
            // with the scanned orders kept.
            if (tour == null)
            {
                ShowError("TourCreateFailed");
                return;
            }

            await NavigationService.NavigateClearStack<MainViewModel>();
        }
    }
}
