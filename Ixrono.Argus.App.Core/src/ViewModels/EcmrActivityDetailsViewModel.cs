/*
 * Drives the eCMR screen of one activity: its load carriers, the template fields and the departure
 * confirmation. Initialize reloads the activity through Refresh, and UpdateActivityDetails
 * rebuilds LoadCarriers, keeping quantities the user typed, and EcmrFields from the control
 * tower's template. A background loop polls for the other party's quantities. It runs while
 * _runBackgroundProcess is true, and the view lifecycle switches that flag. DoneCommand, created
 * in Prepare, runs ConfirmDeparture. That method packs the screen's data into an
 * EcmrConfirmRequest, opens the confirm screen and, on success, closes this screen or finishes the
 * tour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using MvvmCross.Commands;
using Ixrono.Argus.App.Core.ChildViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.Models;
using Acr.UserDialogs;
using Ixrono.Argus.Models.ECMR;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class EcmrActivityDetailsViewModel : ActivityDetailsViewModel
    {
        /// <summary>
        /// Read by the polling loop on each pass. StopBackgroundProcess clears it, and so does the
        /// loop once it has applied an update.
        /// </summary>
        private bool _runBackgroundProcess;

        private ObservableCollection<EcmrLoadCarrierViewModel> _loadCarriers;
        public override ObservableCollection<EcmrLoadCarrierViewModel> LoadCarriers
        {
            get
            {
                // Created on first read, so the getter never returns null and
                // UpdateActivityDetails can search it before anything is assigned.
                return _loadCarriers ?? (_loadCarriers = new ObservableCollection<EcmrLoadCarrierViewModel>());
            }
            set
            {
                SetProperty(ref _loadCarriers, value);
                // Replacing the collection also notifies HasCargo, so bindings on it read the new
                // collection.
                RaisePropertyChanged(() => HasCargo);
            }
        }

        private ObservableCollection<EcmrFieldViewModel> _ecmrFields;
        public override ObservableCollection<EcmrFieldViewModel> EcmrFields
        {
            get
            {
                return _ecmrFields ?? (_ecmrFields = new ObservableCollection<EcmrFieldViewModel>());
            }
            set
            {
                SetProperty(ref _ecmrFields, value);
            }
        }

        public override bool EditableCargos => true;

        public IMvxCommand DoneCommand { get; private set; }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Refresh is not awaited, so polling starts at once, possibly before the reloaded
            // activity has been applied.
            Refresh();
            StartBackgroundProcess();
        }

        public override void Prepare()
        {
            base.Prepare();
            // DoneCommand exists only after Prepare has run.
            DoneCommand = new MvxAsyncCommand(ConfirmDeparture);
        }

        protected override async Task ConfirmDeparture()
        {
            if (!await ValidateInput())
            {
                return;
            }

            // The template is looked up by the tour's control tower; with none, EcmrTemplateId is
            // sent as null.
            var ecmrTemplate = AuthenticationService.EcmrTemplates.ContainsKey(Activity.Tour.ControlTowerId)
                ? AuthenticationService.EcmrTemplates[Activity.Tour.ControlTowerId]
                : null;
            List<Document> documents = new List<Document>();
            // Documents holds the photo only when one was taken, otherwise it is an empty list.
            if (_photo != null)
            {
                documents.Add(_photo);
            }
            var param = new EcmrConfirmRequest
            {
                Activity = Activity,
                LoadCarriers = LoadCarriers.ToList(),
                EcmrFields = EcmrFields?.ToList(),
                EcmrTemplateId = ecmrTemplate?.Id ,
                Remarks = Remarks,
                ProofOfDelivery = SelectedProofOfDelivery,
                Documents = documents
            };

            // The confirm screen returns a bool; on false this screen stays open unchanged.
            var result = await NavigationService.Navigate<EcmrConfirmViewModel, EcmrConfirmRequest, bool>(param);

            if (result)
            {
                // Only the tour's last activity leads to finishing the tour; any other activity
                // just closes this screen.
                if (!Activity.IsLastActivity)
                {
                    await NavigationService.Close(this, true);
                }
                else
                {
                    await FinishTourConfirmation();
                }
            }
        }

        public override async Task Refresh(bool preventMultiRefresh = false)
        {
            Activity result = null;
            try
            {
                using (ShowLoadingDialog())
                {
                    // Only the first shipment's Id is sent, and null when the activity has no
                    // shipments.
                    result = await ActivityRestService.GetActivityByShipmentEcmr(Activity.Id, Activity.Shipments.FirstOrDefault()?.Id);
                }
            }
            catch (Exception e)
            {
                // On failure the error is logged and the screen keeps its current data; the using
                // block closes the loading dialog either way.
                LogRestService.LogError(
                    $"Could not reload the activity {Activity.Id} | message: {e.Message}");
            }

            if (result != null)
            {
                UpdateActivityDetails(result);
            }
        }

        private void UpdateActivityDetails(Activity activity)
        {
            // update comments if there is already an activity
            activity.Comment = !string.IsNullOrWhiteSpace(Activity?.Comment) ? Activity.Comment : activity.Comment;

            // The first argument is true only when the activity's control tower is found and has a
            // non-blank UniqueId.
            var cargos = activity.Convert(!string.IsNullOrWhiteSpace(GetControlTowerById(activity.Tour.ControlTowerId)?.UniqueId), ScanCommand, Settings.AppSettings?.DateTimeFormat);

            // take over quantity string set by the user
            foreach (var cargo in cargos)
            {
                // Example: the server returns carriers A and B and the user had typed "4" for A.
                // The new A keeps "4", B keeps what Convert produced, and carriers missing from
                // the new list are dropped.
                var oldValue = LoadCarriers.FirstOrDefault(item => item.Id == cargo.Id);
                if (oldValue != null)
                {
                    cargo.QuantityString = oldValue.QuantityString;
                }
            }
            LoadCarriers = new ObservableCollection<EcmrLoadCarrierViewModel>(cargos);

            var ecmrTemplate = AuthenticationService.EcmrTemplates.ContainsKey(activity.Tour.ControlTowerId)
                ? AuthenticationService.EcmrTemplates[activity.Tour.ControlTowerId]
                : null;

            var ecmrFieldViewModels = new List<EcmrFieldViewModel>();

            if (ecmrTemplate != null)
            {
                foreach (var ecmrTemplateField in ecmrTemplate.Fields)
                {
                    // Each template field starts with no value and shows the template's value as
                    // its placeholder, so any field values entered before a refresh are discarded.
                    var ecmrFieldViewModel = new EcmrFieldViewModel
                    {
                        Label = ecmrTemplateField.Label,
                        Value = null,
                        PlaceHolder = ecmrTemplateField.Value
                    };

                    ecmrFieldViewModels.Add(ecmrFieldViewModel);
                }
            }

            EcmrFields = new ObservableCollection<EcmrFieldViewModel>(ecmrFieldViewModels);

            LoadControlTowerSettings(activity.Tour?.ControlTowerId);
            // Assigned last, because the comment merge above reads the previous Activity.
            Activity = activity;
        }

        public override void ViewAppeared()
        {
            // This restarts polling when the view comes back after ViewDisappearing stopped it.
            if (!_runBackgroundProcess)
            {
                StartBackgroundProcess();
            }
            base.ViewAppeared();
        }

        public override void ViewDisappearing()
        {
            StopBackgroundProcess();
            base.ViewDisappearing();
        }

        private void StartBackgroundProcess()
        {

            var shipment = Activity.Shipments.FirstOrDefault();
            // Without a shipment there is no reference to poll with, so no loop is started.
            if (shipment == null) { return; }
            _runBackgroundProcess = true;
            Task.Run(async () =>
            {
                while (_runBackgroundProcess)
                {
                    var quantityUpdates = await ActivityRestService.GetOtherPartyEcmrData(Activity.Tour.ControlTowerId, Activity.Tour.Id,shipment.Reference, shipment.ShipmentType, Activity.LocationId);
                    if (quantityUpdates != null)
                    {
                        foreach (var quantityUpdate in quantityUpdates)
                        {
                            if (quantityUpdate.Value.HasValue)
                            {
                                // Updates are keyed by CargoId; keys with no matching carrier or
                                // with a null value are skipped.
                                var cargo = LoadCarriers.FirstOrDefault(x => x.CargoId == quantityUpdate.Key);
                                if (cargo != null)
                                {
                                    cargo.QuantityOtherParty = quantityUpdate.Value;
                                    // The rest of this response is still applied, but the loop
                                    // ends after the next delay.
                                    _runBackgroundProcess = false;
                                }
                            }
                        }
                    }
                    // Waits 5 seconds between polls; the stop flag is only checked again after the
                    // wait.
                    await Task.Delay(5000);
                }
            });
        }

        private void StopBackgroundProcess()
        {
            _runBackgroundProcess = false;
        }
    }
}
