/*
 * Main scanning screen. Each camera scan or typed code is trimmed and matched, ignoring case,
 * against the cargos' scan values. A matched cargo is selected and marked scanned. A camera scan
 * raises its quantity by one, up to the planned amount, and a full cargo moves the selection on to
 * the next unfinished one. Complete first registers any typed code not yet handled, then closes
 * with the cargo list. The "cargo not found" error is cleared by a background thread five seconds
 * after the last such error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;
using Xamarin.Essentials;
using ZXing;
using ZXing.Mobile;

namespace Ixrono.Argus.App.Core.ViewModels
{

    public class CargoScanViewModel : CargoScanBaseViewModel
    {
        /// <summary>
        /// Stops continuous scans from stacking several "all scanned" dialogs while one is open.
        /// </summary>
        private bool _allCargosScannedPopupVisible;

        private readonly Stopwatch _stopwatch = new Stopwatch();
        /// <summary>
        /// Last value registered by a camera scan; Complete registers ScanValue itself only when it
        /// differs from this.
        /// </summary>
        private string _lastKnownScannedValue;

        public IMvxAsyncCommand CompleteCommand { get; set; }
        public IMvxAsyncCommand ShowListCommand { get; set; }
        public IMvxAsyncCommand<string> ReceivedScanResultCommand { get; set; }

        private CargoScanParameter _selectedCargo;
        public CargoScanParameter SelectedCargo
        {
            get => _selectedCargo;
            set
            {
                SetProperty(ref _selectedCargo, value);
                // These properties read _selectedCargo, so bindings must be told when it changes.
                RaisePropertyChanged(() => PlannedQuantity);
                RaisePropertyChanged(() => Reference);
                RaisePropertyChanged(() => Name);
            }
        }

        public int? PlannedQuantity => _selectedCargo?.PlannedQuantity;

        public string Reference => _selectedCargo?.ScanValue;

        public string Name => _selectedCargo?.Name;

        private string _scanValue;

        public string ScanValue
        {
            get => _scanValue;
            set => SetProperty(ref _scanValue, value);
        }

        private string _errorMessage;

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        /// <summary>
        /// E.g. quantities 2 (scanned), 3 (not scanned) and null (scanned) give 2.
        /// </summary>
        public int NewLines => Cargos.Where(e => e.IsScanned && e.Quantity.HasValue).Sum(e => e.Quantity.Value);


        /// <summary>
        /// E.g. quantities 2, null and 3 against planned 4, 2 and 2 give "5/8".
        /// </summary>
        public string Totals => $"{Cargos.Sum(e => e.Quantity ?? 0)}/{Cargos.Sum(e => e.PlannedQuantity)}";

        private string _enteredQuantity;
        public string EnteredQuantity
        {
            get => _enteredQuantity;
            set
            {
                SetProperty(ref _enteredQuantity, value);

                // Typed text goes straight into the selected cargo only when that cargo was not
                // last registered by manual entry and the text parses; "abc" is ignored.
                if (SelectedCargo != null && !SelectedCargo.IsManualEntry && int.TryParse(EnteredQuantity, out var result))
                {
                    SelectedCargo.Quantity = result;
                    RaisePropertyChanged(() => Totals);
                }
            }
        }

        public bool ShowScanValue => SelectedCargo.ShowScanValue;

        public MobileBarcodeScanningOptions ScanningOptions { get; set; }

        public override void Prepare(CargoScanViewModelRequest parameter)
        {
            Cargos = parameter.CargoScanParameters;
            // Null when no cargo has the id; PlannedQuantity, Reference and Name then read null.
            SelectedCargo = Cargos?.FirstOrDefault(x => x.Id == parameter.SelectedCargoId);
        }

        public override void Prepare()
        {
            base.Prepare();

            CompleteCommand = new MvxAsyncCommand(Complete);
            ShowListCommand = new MvxAsyncCommand(ShowList);
            ReceivedScanResultCommand = new MvxAsyncCommand<string>(scanResult => ReceivedScanResult(scanResult));

            ScanningOptions = new MobileBarcodeScanningOptions();
            // Each format is added as its own entry, so the decoder looks for exactly these.
            ScanningOptions.PossibleFormats.AddRange(new[] { BarcodeFormat.CODABAR, BarcodeFormat.CODE_39, BarcodeFormat.CODE_93, BarcodeFormat.CODE_128, BarcodeFormat.EAN_8, BarcodeFormat.EAN_13, BarcodeFormat.ITF, BarcodeFormat.QR_CODE, BarcodeFormat.RSS_14, BarcodeFormat.RSS_EXPANDED, BarcodeFormat.UPC_A, BarcodeFormat.UPC_E });
            ScanningOptions.DelayBetweenContinuousScans = 1200;
        }

        private async Task ShowList()
        {
            // The list screen gets the same list instance, so its edits apply to these cargos.
            var cargoList = await NavigationService.Navigate<CargoScanListViewModel, CargoScanViewModelRequest, List<CargoScanParameter>>(new CargoScanViewModelRequest(Cargos));
            if (cargoList != null)
            {
                // Force main view to close, otherwise we risk increasing the quantity even if it is not supposed to
                await NavigationService.Close(this, cargoList);
            }
        }

        private async Task Complete()
        {
            // Assume scanned value did not call value changed, so we take the current value to register the result manually
            if (!string.IsNullOrEmpty(ScanValue) && !ScanValue.IsEquals(_lastKnownScannedValue))
            {
                // Registered as a manual entry, so the quantity is not raised and EnteredQuantity
                // must parse.
                await ReceivedScanResult(ScanValue, true);

                // Any error set by the registration, such as an unknown code or a missing
                // quantity, keeps the screen open.
                if (!string.IsNullOrEmpty(ErrorMessage))
                {
                    return;
                }
            }

            await NavigationService.Close(this, Cargos);
        }

        public async Task ReceivedScanResult(string scanResult, bool isManualEntry = false)
        {
            // Once every cargo is scanned and at or above its plan, camera scans only offer to
            // finish; manual entries skip this check.
            if (!isManualEntry && Cargos.All(e => e.Quantity.GetValueOrDefault() >= e.PlannedQuantity && e.IsScanned))
            {
                if (!_allCargosScannedPopupVisible)
                {
                    _allCargosScannedPopupVisible = true;
                    var result = await ShowConfirmDialog(nameof(Text.AllCargosScanned).Translate(), "Ok", "Cancel");
                    _allCargosScannedPopupVisible = false;

                    if (result)
                    {
                        // Clears the tracked values so the Complete call below does not register
                        // the scan again.
                        ScanValue = null;
                        _lastKnownScannedValue = null;
                        await Complete();
                    }
                }

                return;
            }

            if (!isManualEntry)
            {
                try
                {
                    // A failure to vibrate is swallowed, so devices without vibration still
                    // process the scan.
                    Vibration.Vibrate(200);
                }
                catch
                {
                }
            }

            ErrorMessage = null;
            // " abc12 " matches a cargo with "ABC12"; cargos with a null scan value never match,
            // and the first match in list order wins.
            var matched = Cargos.FirstOrDefault(e => e.ScanValue?.Equals(scanResult?.Trim(), StringComparison.InvariantCultureIgnoreCase) ?? false);

            if (matched == null)
            {
                ErrorMessage = nameof(Text.CargoNotFound).Translate();

                EnteredQuantity = null;
                ScanValue = null;
                _lastKnownScannedValue = null;

                // Runs on its own thread because ResetErrorMessage blocks while it waits.
                new Thread(ResetErrorMessage).Start();

                return;
            }

            // This error has no timer; it stays until the next scan clears ErrorMessage.
            if (isManualEntry && (string.IsNullOrEmpty(EnteredQuantity) || !int.TryParse(EnteredQuantity, out int _)))
            {
                ErrorMessage = nameof(Text.QuantityMustBeFilledIn).Translate();
                return;
            }

            SelectedCargo = matched;
            SelectedCargo.IsScanned = true;
            SelectedCargo.IsManualEntry = isManualEntry;

            // At or above plan nothing is added and the fields are not refreshed; e.g. planned 4
            // with quantity 4 stays 4.
            if (SelectedCargo.Quantity.GetValueOrDefault() < SelectedCargo.PlannedQuantity)
            {
                if (!isManualEntry)
                {
                    // E.g. quantity null with planned 3 becomes 1.
                    SelectedCargo.Quantity = SelectedCargo.Quantity.GetValueOrDefault() + 1;
                }

                EnteredQuantity = SelectedCargo.Quantity?.ToString();
                ScanValue = SelectedCargo.ScanValue;
                // Manual entries leave this null, so a later Complete registers the typed value
                // again.
                _lastKnownScannedValue = isManualEntry ? null : ScanValue;

                await RaisePropertyChanged(() => Totals);
            }

            if (SelectedCargo.Quantity == SelectedCargo.PlannedQuantity)
            {
                // go to next cargo
                var nextCargo = Cargos.FirstOrDefault(x => x.Quantity.GetValueOrDefault() < x.PlannedQuantity && x.Id != SelectedCargo.Id);
                if (nextCargo != null)
                {
                    // Waits half a second, without blocking the calling thread, so the completed
                    // quantity is visible before the fields clear.
                    await Task.Delay(500);
                    SelectedCargo = nextCargo;
                    EnteredQuantity = null;
                    ScanValue = null;
                }
            }
        }

        /// <summary>
        /// Lets only one waiting thread run at a time; later errors just restart the shared
        /// stopwatch.
        /// </summary>
        private bool _errorTimeoutRunning = false;

        private void ResetErrorMessage()
        {
            // Restarting before the check means a new error extends the running wait: an error at
            // 0 s and another at 3 s clear at about 8 s.
            _stopwatch.Restart();

            if (_errorTimeoutRunning)
            {
                return;
            }

            _errorTimeoutRunning = true;

            // Polls every 100 ms until 5 s have passed since the last restart.
            while (_stopwatch.Elapsed.TotalSeconds < 5)
            {
                Thread.Sleep(100);
            }

            ErrorMessage = null;
            _errorTimeoutRunning = false;
        }
    }
}
