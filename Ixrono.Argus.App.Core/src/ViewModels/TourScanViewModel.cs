/*
 * Scans barcodes, looks each one up as a task and collects the tasks it finds into ScannedOrders
 * for later tour creation. Each scan shows a loading dialog and vibrates. It then either adds the
 * task or sets an error message, which a background thread clears five seconds after the latest
 * error. The list command opens the list screen with the collected orders.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services;
using ZXing;
using ZXing.Mobile;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class TourScanViewModel : TourScanBaseViewModel
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();

        private string _errorMessage;
        private string _code;
        private bool _errorTimeoutRunning;

        public int Lines => ScannedOrders.Count;

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value);
        }

        public IMvxAsyncCommand ListCommand { get; set; }
        public IMvxCommand<string> CodeScannedCommand { get; set; }

        public MobileBarcodeScanningOptions ScanningOptions { get; set; }

        public override void Prepare()
        {
            base.Prepare();

            BackCommand = new MvxAsyncCommand(Back);
            ListCommand = new MvxAsyncCommand(List);
            CodeScannedCommand = new MvxAsyncCommand<string>(ReceivedScanResult);
            ScanningOptions = new MobileBarcodeScanningOptions();
            // Accepts every one-dimensional format plus QR codes, each as its own entry.
            ScanningOptions.PossibleFormats.AddRange(new[] { BarcodeFormat.All_1D, BarcodeFormat.QR_CODE });
            ScanningOptions.DelayBetweenContinuousScans = 1200;
        }

        private async Task List()
        {
            await NavigationService.Navigate<TourScanListViewModel, List<TourScanResult>, Guid>(ScannedOrders);
        }

        private async Task ReceivedScanResult(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return;
            }

            Code = code;

            using (ShowLoadingDialog())
            {
                ErrorMessage = null;

                var task = await ImportRestService.FindTaskFromScan(code);

                try
                {
                    // Any vibration exception is swallowed, so the scan still goes on to the
                    // lookup result.
                    Xamarin.Essentials.Vibration.Vibrate(200);
                }
                catch
                {
                    // ignored
                }

                if (task == null)
                {
                    ErrorMessage = "TaskNotFound".Translate();
                    new Thread(ResetErrorMessage).Start();
                    return;
                }

                // Duplicates are found by task id, so two different codes that resolve to the same
                // task are also rejected.
                if (ScannedOrders.Any(e => e.Id == task.Id))
                {
                    ErrorMessage = "DuplicateCodeScanned".Translate();
                    new Thread(ResetErrorMessage).Start();
                    return;
                }

                ScannedOrders.Add(new TourScanResult
                {
                    Code = code.ToUpper(),
                    Id = task.Id
                });
            }

            // Reached only after an order was added, because the error paths return inside the
            // using block. Lines is therefore announced only when the count changed.
            await RaisePropertyChanged(() => Lines);
        }

        /// <summary>
        /// Runs on its own thread. Each error restarts the stopwatch. A thread that finds a
        /// countdown already running exits, and the running one polls every 100 ms until five
        /// seconds have passed since the latest restart. For example, errors at 0 s and 3 s clear
        /// the message at about 8 s.
        /// </summary>
        private void ResetErrorMessage()
        {
            _stopwatch.Restart();

            if (_errorTimeoutRunning)
            {
                return;
            }

            _errorTimeoutRunning = true;

            while (_stopwatch.Elapsed.TotalSeconds < 5)
            {
                Thread.Sleep(100);
            }

            ErrorMessage = null;
            _errorTimeoutRunning = false;
        }

        /// <summary>
        /// With nothing scanned the screen closes at once; otherwise it closes only if the user
        /// confirms.
        /// </summary>
        private async Task Back()
        {
            if (ScannedOrders.Count == 0)
            {
                await NavigationService.Close(this);
                return;
            }

            var result = await ShowConfirmDialog("TourScanBackConfirmation", "Ok", "Cancel", false);
            if (result)
            {
                await NavigationService.Close(this);
            }
        }
    }
}
