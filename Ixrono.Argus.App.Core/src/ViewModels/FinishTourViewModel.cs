/*
 * Lets the user finish the tour whose id arrives in a FinishTourRequest, with an optional message
 * and an option to reopen it. The request is stored on Prepare and kept in the state bundle so it
 * survives restoration, and Initialize closes the view as Cancelled when the id is empty.
 * FinishCommand sends the finish through UpdateService, then stops tracking, clears the stored
 * session updates and optionally undoes the tour. The view then closes with Paused, Success or
 * Cancelled.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using Ixrono.Argus.Models.Responses;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Services;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class FinishTourRequest
    {
        public Guid Id { get; set; }
        public string TourId { get; set; }
    }

    /// <summary>
    /// Closes with a Status result, so callers can tell a finished tour, a reopened one and a
    /// cancel apart.
    /// </summary>
    public class FinishTourViewModel : ViewModelSocketBase<FinishTourRequest, Status>
    {
        private readonly ILogRestService _logRestService;
        private FinishTourRequest _initialParameter;
        private Guid _tourId;
        private string _message;
        private bool _reopenTour;

        public FinishTourViewModel(ILogRestService logRestService)
        {
            _logRestService = logRestService;
        }

        public string Message { get => _message; set => SetProperty(ref _message, value); }
        public bool ReopenTour { get => _reopenTour; set => SetProperty(ref _reopenTour, value); }

        public IMvxCommand FinishCommand { get; private set; }
        public IMvxCommand CancelCommand { get; private set; }
        public IMvxCommand ReopenTourCommand { get; private set; }

        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            bundle.SaveState<FinishTourViewModel>(_initialParameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            _initialParameter = state.ReloadState<FinishTourViewModel, FinishTourRequest>();
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // An empty id leaves nothing to finish, so the view closes at once and _tourId keeps
            // its default.
            if (_initialParameter.Id == Guid.Empty)
            {
                NavigationService.Close(this, Status.Cancelled);
                return;
            }

            _tourId = _initialParameter.Id;
        }

        public override void Prepare(FinishTourRequest parameter)
        {
            _initialParameter = parameter;
        }

        public override void Prepare()
        {
            base.Prepare();

            // Commands are built here, not in the constructor, so they exist only after Prepare
            // has run.
            FinishCommand = new MvxAsyncCommand(FinishTour);
            CancelCommand = new MvxAsyncCommand(Cancel);
            ReopenTourCommand = new MvxCommand(ToggleReopenTour);
        }

        private void ToggleReopenTour()
        {
            ReopenTour = !ReopenTour;
        }

        private async Task FinishTour()
        {
            try
            {
                TourFinishedResponse response;
                // The loading dialog covers only the finish request; the later steps run after it
                // has been disposed.
                using (ShowLoadingDialog())
                    response = await UpdateService.FinishTour(_tourId, Message);

                // A null response counts as a failure, the same as IsFinished being false.
                if (response?.IsFinished == true)
                {
                    UpdateService.StopServices(LocationTrackingType.AcceptedTour, false);
                    // Overwrites the stored tour updates with an empty list, so none carry over to
                    // a later session.
                    Mvx.IoCProvider.Resolve<IFileStorageService>().StoreObject(new List<TourUpdate>(), StorageKeys.TourSessionUpdates, false);

                    // The undo runs only after the finish succeeded, and it makes the close result
                    // Paused instead of Success.
                    if (ReopenTour)
                        await TourRestService.UndoTour(_tourId, AuthenticationService.User.Id);

                    await Task.Delay(1000);
                    await NavigationService.Close(this,
                        ReopenTour ? Status.Paused : Status.Success);
                }
                else
                {
                    ShowError("CouldNotFinishTour");
                }
            }
            catch (Exception e)
            {
                // Any exception in the try block ends here, including one from UndoTour or Close
                // after a successful finish, and it shows the same CouldNotFinishTour key.
                _logRestService.LogError("Error occurred while finishing the tour: " + e.Message);
                ShowError("CouldNotFinishTour");
            }
        }

        private async Task Cancel()
        {
            await NavigationService.Close(this, Status.Cancelled);
        }
    }

}
