// Stands in for ZXing.Net.Mobile's scanning options, which are not served here (ZXing.Net itself is).
using System.Collections.Generic;
using ZXing;

namespace ZXing.Mobile
{
    /// <summary>What the camera scanner looks for and how often it reports.</summary>
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();

        /// <summary>Milliseconds between two reports of continuous scanning.</summary>
        public int DelayBetweenContinuousScans { get; set; } = 1000;
    }
}
