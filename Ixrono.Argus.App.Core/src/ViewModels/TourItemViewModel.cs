/*
 * Wraps one tour, or a bare section header, as a row for the tours list. Two factories build
 * either kind and call Prepare before returning it. Header rows carry only HeaderText, while tour
 * rows hold the Tour and route accept, finish, undo and details through the MainViewModel given at
 * creation. Status flags and display texts are computed from Item on every read.
 */
using Acr.UserDialogs;
using MvvmCross.Commands;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class TourItemViewModel : ViewModelBase
    {
        private Tour _item;
        private string _headerText;

        public static TourItemViewModel GetTourHeader(string headerText)
        {
            var viewModel = new TourItemViewModel(headerText);
            viewModel.Prepare();
            return viewModel;
        }

        public static TourItemViewModel GetTourItem(Tour item, MainViewModel mainViewModel)
        {
            var viewModel = new TourItemViewModel(item, mainViewModel);
            viewModel.Prepare();
            return viewModel;
        }

        private TourItemViewModel(string headerText)
        {
            HeaderText = headerText;
        }

        private TourItemViewModel(Tour item, MainViewModel mainViewModel)
        {
            Item = item;
            // Each lambda captures the constructor's item and mainViewModel, so assigning a
            // different Item later does not change which tour these commands act on.
            AcceptCommand = new MvxAsyncCommand(() => { return mainViewModel.AcceptTour(item); });
            FinishCommand = new MvxAsyncCommand(() => { return mainViewModel.FinishTour(item); });
            UndoCommand = new MvxAsyncCommand(() => { return mainViewModel.UndoTour(item); });
            ActionCommand = new MvxCommand(ExecuteAction);
            ShowDetailsCommand = new MvxAsyncCommand(() => { return mainViewModel.ShowTourDetails(item); });
        }

        public string TourDateText => Item?.Date != null ? Item.Date.Value.ToString("dd-MM-yyyy HH:mm") : string.Empty;
        /// <summary>
        /// A mutated tour gets a leading "* " before its identifier; with no Item the text is just
        /// "-".
        /// </summary>
        public string PlannedVehicle => $"{(Item != null && Item.IsMutated ? "* " : "")}{GetTourIdentifier(Item)}";
        public Tour Item
        {
            get => _item;
            set
            {
                SetProperty(ref _item, value);
                RaiseAllPropertiesChanged();
            }
        }

        public string HeaderText
        {
            get => _headerText;
            set => SetProperty(ref _headerText, value);
        }

        public bool HasTourInformation => Item != null;
        public bool IsHeader => !string.IsNullOrWhiteSpace(HeaderText);
        /// <summary>
        /// The status flags exclude cancelled tours, so a cancelled tour reports only IsCancelled
        /// and none of the other states.
        /// </summary>
        public bool Accepted => Item != null && Item.Status == Status.Accepted && !Item.IsCancelled;
        public bool Open => Item != null && Item.Status == Status.Open && !Item.IsCancelled;
        public bool Finished => Item != null && Item.Status == Status.Finished && !Item.IsCancelled;
        public bool IsCancelled => Item != null && Item.IsCancelled;
        public bool IsCancelledOrAcceptedByOtherUser => IsCancelled || IsAcceptedByOtherUser;
        public bool IsAcceptedByOtherUser => Item != null && Item.Status == Status.AcceptedByOtherUser && !IsCancelled;
        public string AcceptedByUser => Item?.User?.FullName;
        public bool IsEcmrProcess => Item != null && Item.IsEcmrProcess;
        public bool HasTourInformationAndNotEcmr => HasTourInformation && !IsEcmrProcess;

        public IMvxCommand AcceptCommand { get; }
        public IMvxCommand FinishCommand { get; }
        public IMvxCommand UndoCommand { get; }
        public IMvxCommand ShowDetailsCommand { get; }
        public IMvxCommand ActionCommand { get; }

        /// <summary>
        /// Picks the next step from the state: open accepts, accepted finishes, finished undoes.
        /// Cancelled tours and tours accepted by another user match no check, so nothing runs.
        /// </summary>
        private void ExecuteAction()
        {
            if (Open)
            {
                AcceptCommand.Execute();
                return;
            }

            if (Accepted)
            {
                FinishCommand.Execute();
                return;
            }

            if (Finished)
            {
                UndoCommand.Execute();
            }
        }

        /// <summary>
        /// Uses the planned vehicle number unless the tour's control tower settings set
        /// AlwaysShowTourId to true or the number is empty. Otherwise it uses the TourId, or "-"
        /// when that is null. For example, with vehicle number "AB12" and no settings found the
        /// result is "AB12"; with AlwaysShowTourId true it is the TourId.
        /// </summary>
        private string GetTourIdentifier(Tour tour)
        {
            if (GetControlTowerSettingsById(tour?.ControlTowerId)?.AlwaysShowTourId != true && !string.IsNullOrEmpty(tour?.PlannedVehicleNumber))
            {
                return tour.PlannedVehicleNumber;
            }

            return tour?.TourId ?? "-";
        }
    }
}
