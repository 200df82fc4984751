/*
 * Collects label barcodes for one selected cargo, from camera scans or typed entry, into a working
 * copy of that cargo's scanned list. Duplicate and blank labels are rejected with an error. The
 * list screen may edit or replace the working list. Complete writes it back to the cargo and
 * closes, returning the whole cargo list to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;
using Xamarin.Essentials;
using ZXing;
using ZXing.Mobile;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class CargoLabelScanViewModel : CargoScanBaseViewModel
    {
        public IMvxAsyncCommand CompleteCommand { get; set; }
        public IMvxAsyncCommand ShowListCommand { get; set; }

        public IMvxCommand<string> ReceivedScanResultCommand { get; set; }

        public IMvxCommand AddLabelCommand { get; private set; }

        private CargoScanParameter _selectedCargo;

        public CargoScanParameter SelectedCargo
        {
            get => _selectedCargo;
            set => SetProperty(ref _selectedCargo, value);
        }

        public List<string> ScannedBarcodes { get; set; }

        private string _scanValue;

        public string ScanValue
        {
            get => _scanValue;
            set => SetProperty(ref _scanValue, value);
        }

        /// <summary>
        /// Label count as text, e.g. "3" for three labels; if ScannedBarcodes is null, Count() is
        /// skipped and the result is an empty string.
        /// </summary>
        public string Totals => $"{ScannedBarcodes?.Count()}";

        public MobileBarcodeScanningOptions ScanningOptions { get; set; }

        public CargoLabelScanViewModel()
        {
        }

        public override void Prepare(CargoScanViewModelRequest parameter)
        {
            Cargos = parameter.CargoScanParameters;
            // FirstOrDefault gives null when Cargos is null or no cargo has the requested id.
            SelectedCargo = Cargos?.FirstOrDefault(x => x.Id == parameter.SelectedCargoId);
            // Copies the cargo's own list, so labels added here land on the cargo only on
            // Complete. Throws if no cargo matches SelectedCargoId.
            ScannedBarcodes = SelectedCargo.ScannedList.ToList();
        }

        public override void Prepare()
        {
            base.Prepare();

            CompleteCommand = new MvxAsyncCommand(Complete);
            ShowListCommand = new MvxAsyncCommand(ShowList);
            ReceivedScanResultCommand = new MvxCommand<string>(scanResult => ReceivedScanResult(scanResult));
            AddLabelCommand = new MvxCommand(AddLabel);

            ScanningOptions = new MobileBarcodeScanningOptions();
            // Each format is added as its own entry, so the decoder looks for exactly these.
            ScanningOptions.PossibleFormats.AddRange(new[] { BarcodeFormat.CODABAR, BarcodeFormat.CODE_39, BarcodeFormat.CODE_93, BarcodeFormat.CODE_128, BarcodeFormat.EAN_8, BarcodeFormat.EAN_13, BarcodeFormat.ITF, BarcodeFormat.QR_CODE, BarcodeFormat.RSS_14, BarcodeFormat.RSS_EXPANDED, BarcodeFormat.UPC_A, BarcodeFormat.UPC_E });
            // In milliseconds, so a continuous camera scan pauses 1.2 s between reads.
            ScanningOptions.DelayBetweenContinuousScans = 1200;
        }

        private void AddLabel()
        {
            AddScanResult(ScanValue);
        }

        private async Task ShowList()
        {
            // ScannedCodes is passed as a reference to the working list, so edits made on the list
            // screen can change it directly.
            var scanResult = await NavigationService.Navigate<CargoLabelScanListViewModel, CargoLabelScanParameter, CargoLabelScanParameter>(new CargoLabelScanParameter { Id = SelectedCargo.Id, ScannedCodes = ScannedBarcodes });

            // A null result, as when the list screen closes without one, leaves the current list
            // in place.
            if (scanResult != null)
            {
                // The list screen may return a different list, which replaces this one;
                // Complete copies it back to the cargo.
                ScannedBarcodes = scanResult.ScannedCodes;
                await RaisePropertyChanged(() => Totals);
            }
        }

        private async Task Complete()
        {
            // Assigns the reference, not a copy, so from here on the cargo and this view model
            // share one list.
            SelectedCargo.ScannedList = ScannedBarcodes;
            // Returns every cargo, not just the selected one, so the caller gets the full updated
            // set.
            await NavigationService.Close(this, Cargos);
        }

        public void ReceivedScanResult(string scanResult)
        {
            AddScanResult(scanResult);
        }

        private void AddScanResult(string value)
        {
            // Both paths feed this one check, whether a camera scan or a typed label arrives.
            if (string.IsNullOrWhiteSpace(value))
            {
                ShowError(nameof(Text.ScanACode));
            }
            else
            {
                // Uses an exact, case-sensitive comparison, so "ab12" and "AB12" are both accepted
                // as different labels.
                if (ScannedBarcodes.Any(x => x.Equals(value)))
                {
                    ShowError(nameof(Text.LabelAlreadyScanned));
                }
                else
                {
                    ScannedBarcodes.Add(value);
                    // Clears the typed field only on success; after an error the text stays so it
                    // can be corrected.
                    ScanValue = string.Empty;
                    RaisePropertyChanged(() => Totals);
                }
            }
        }
    }
}
