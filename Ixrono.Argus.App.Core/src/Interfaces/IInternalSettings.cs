/*
 * Declares three read-write boolean flags: scanning, vehicle filtering and speech.
 */
namespace Ixrono.Argus.App.Core.Interfaces
{
    public interface IInternalSettings
    {
        bool AutoAcceptScannedTours { get; set; }
        bool FilterOnVehicle { get; set; }
        bool UseTextToSpeech { get; set; }
    }
}
