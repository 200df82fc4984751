// Stands in for ZXing.Net.Mobile's camera scanner view, which is not served here (ZXing.Net itself is):
// no camera, the host hands it preview frames, which ZXing.Net decodes.
using System;
using Android.Content;
using Android.Views;
using ZXing.Common;

namespace ZXing.Mobile
{
    /// <summary>
    /// The camera scanner view of the scan screens: decodes the preview frames it is given and passes
    /// each barcode found to the handler set by StartScanning, no more often than the options'
    /// DelayBetweenContinuousScans.
    /// </summary>
    public class ZXingSurfaceView : View
    {
        private readonly BarcodeReaderGeneric _reader = new BarcodeReaderGeneric();
        private Action<Result> _scanResultHandler;
        private MobileBarcodeScanningOptions _options;
        private DateTime _lastResultTime = DateTime.MinValue;

        public ZXingSurfaceView(Context context) : base(context)
        {
        }

        public bool IsScanning { get; private set; }

        public bool IsTorchOn { get; private set; }

        public void StartScanning(Action<Result> scanResultHandler, MobileBarcodeScanningOptions options = null)
        {
            _scanResultHandler = scanResultHandler;
            _options = options ?? new MobileBarcodeScanningOptions();
            _reader.Options = new DecodingOptions { PossibleFormats = _options.PossibleFormats, TryHarder = true };
            IsScanning = true;
        }

        public void StopScanning()
        {
            IsScanning = false;
            _scanResultHandler = null;
        }

        public void ToggleTorch()
        {
            IsTorchOn = !IsTorchOn;
        }

        /// <summary>
        /// Decodes one preview frame in the camera's NV21 format (its first width x height bytes
        /// are the luminance) and hands a barcode found in it on; returns what was found.
        /// </summary>
        public Result OnPreviewFrame(byte[] data, int width, int height)
        {
            if (!IsScanning || data == null)
            {
                return null;
            }

            var result = _reader.Decode(new PlanarYUVLuminanceSource(data, width, height, 0, 0, width, height, false));
            if (result != null)
            {
                OnScanResult(result);
            }

            return result;
        }

        /// <summary>
        /// Passes a decoded barcode to the handler; one arriving within the delay of the last one
        /// passed is dropped, so a code held before the camera is reported once.
        /// </summary>
        public void OnScanResult(Result result)
        {
            var handler = _scanResultHandler;
            if (!IsScanning || handler == null || result == null
                || DateTime.UtcNow - _lastResultTime < TimeSpan.FromMilliseconds(_options.DelayBetweenContinuousScans))
            {
                return;
            }

            _lastResultTime = DateTime.UtcNow;
            handler(result);
        }
    }
}
