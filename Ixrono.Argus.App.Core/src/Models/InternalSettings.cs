using Ixrono.Argus.App.Core.Interfaces;

namespace Ixrono.Argus.App.Core.Models
{
    /// <summary>
    /// Plain property holder for three on/off app settings behind IInternalSettings.
    /// </summary>
    public class InternalSettings : IInternalSettings
    {
        public bool AutoAcceptScannedTours { get; set; }
        public bool FilterOnVehicle { get; set; }
        public bool UseTextToSpeech { get; set; }
    }
}
