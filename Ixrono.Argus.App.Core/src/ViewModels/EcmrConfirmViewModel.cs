/*
 * Runs the final eCMR confirmation step. The calling screen passes an EcmrConfirmRequest, which
 * Prepare stores, and Initialize then copies its activity, load carriers, eCMR fields, template
 * id, remarks, proof of delivery and documents into private fields. The header text depends on
 * whether any cargo differs from the other party's quantity. The confirm command sends these
 * values, together with a location, to the activity REST service, and each command closes the
 * screen with a bool that the caller awaits. Prepare or ReloadFromBundle must set the stored
 * parameter before Initialize runs, because Initialize reads it without a null check.
 */
using Ixrono.Argus.App.Core.ChildViewModels;
using Ixrono.Argus.App.Core.Models;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Acr.UserDialogs;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class EcmrConfirmViewModel : ViewModelBase<EcmrConfirmRequest, bool>
    {
        /// <summary>
        /// Injected through the constructor and used only when the eCMR is confirmed.
        /// </summary>
        private readonly IActivityRestService _activityRestService;

        /// <summary>
        /// Set by Prepare on normal navigation and by ReloadFromBundle after a restore; Initialize
        /// reads its members directly.
        /// </summary>
        private EcmrConfirmRequest _initialParameter;

        public string EcmrNumber { get; private set; }

        public bool HasDifferences { get; private set; }

        private Activity _activity;
        private List<EcmrLoadCarrierViewModel> _loadCarriers;

        public string HeaderText
        {
            get { return HasDifferences ? "ConfirmDifferences".Translate() : "CompleteEcmr".Translate(); }
        }

        private List<EcmrFieldViewModel> _ecmrFields;
        private Guid? _ecmrTemplateId;
        private string _remarks;
        private ProofOfDeliveryTranslated _proofOfDelivery;
        private List<Document> _documents;

        public IMvxCommand ConfirmCommand { get; set; }
        public IMvxCommand CancelCommand { get; set; }
        /// <summary>
        /// Resolved from the IoC container on every read instead of being injected.
        /// </summary>
        public IGeoLocationPlugin LocationPlugin => Mvx.IoCProvider.Resolve<IGeoLocationPlugin>();

        public EcmrConfirmViewModel(IActivityRestService activityRestService)
        {
            _activityRestService = activityRestService;

            ConfirmCommand = new MvxAsyncCommand(ConfirmEcmr);
            // Closing with false makes the activity screen skip its close or finish-tour step and
            // stay open.
            CancelCommand = new MvxAsyncCommand(async () => await NavigationService.Close(this, false));
        }

        #region Save state/reload after low memory event

        /// <summary>
        /// Only the navigation parameter is saved, and Initialize rebuilds all other state from it
        /// after the process is recreated.
        /// </summary>
        protected override void SaveStateToBundle(IMvxBundle bundle)
        {
            base.SaveStateToBundle(bundle);
            bundle.SaveState<EcmrConfirmViewModel>(_initialParameter);
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            base.ReloadFromBundle(state);
            _initialParameter = state.ReloadState<EcmrConfirmViewModel, EcmrConfirmRequest>();
        }

        #endregion Save state/reload after low memory event

        public override async Task Initialize()
        {
            await base.Initialize();
            _activity = _initialParameter.Activity;
            // String concatenation turns a null EcmrNumber into an empty string, so the text then
            // reads only "E-CMR: ".
            EcmrNumber = "E-CMR: " + _activity.EcmrNumber;
            _loadCarriers = _initialParameter.LoadCarriers;
            // A difference needs a known other-party quantity; cargos without one never count, so
            // the header then reads "CompleteEcmr".
            HasDifferences = _loadCarriers.Any(x => x.Quantity != x.QuantityOtherParty && x.QuantityOtherParty.HasValue);
            _ecmrFields = _initialParameter.EcmrFields;
            _ecmrTemplateId = _initialParameter.EcmrTemplateId;
            _remarks = _initialParameter.Remarks;
            _proofOfDelivery = _initialParameter.ProofOfDelivery;
            _documents = _initialParameter.Documents;
        }

        public override void Prepare(EcmrConfirmRequest parameter)
        {
            _initialParameter = parameter;
        }

        public async Task ConfirmEcmr()
        {
            bool result;
            // Disposing the dialog at the end of this block hides the spinner before any error is
            // shown below.
            using (ShowLoadingDialog())
            {
                // Null-conditional access yields a null shipment id when the list is null or
                // empty, and that null is passed to the service as it is.
                var shipmentId = _activity.Shipments?.FirstOrDefault()?.Id;
                // The last known location is sent as it is, without waiting for a fresh fix.
                var location = LocationPlugin.GetLastKnownLocation();
                var cargoResults = _loadCarriers.ConvertToResults();
                var ecmrFieldResults = _ecmrFields.ConvertToResults();
                result = await _activityRestService.ConfirmEcmr(_activity.Id, shipmentId, cargoResults, location, _ecmrTemplateId, ecmrFieldResults, _remarks, _proofOfDelivery, _documents);
            }

            // On failure the screen stays open, so the driver can retry with the same data.
            if (!result)
            {
                ShowError("DepartureConfirmationFailed");
                return;
            }

            // Success closes with true, so the activity screen awaiting this result goes on.
            await NavigationService.Close(this, true);
        }
    }
}
