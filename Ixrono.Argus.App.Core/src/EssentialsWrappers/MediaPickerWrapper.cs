/*
 * Passes each member straight to the static Xamarin.Essentials MediaPicker. Callers can then
 * depend on an IMediaPickerWrapper instance instead of the static class. The options argument,
 * null by default, is forwarded unchanged.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Ixrono.Argus.App.Core.EssentialsWrappers
{
    public class MediaPickerWrapper : IMediaPickerWrapper
    {
        public bool IsCaptureSupported => MediaPicker.IsCaptureSupported;

        public Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null)
            => MediaPicker.PickPhotoAsync(options);

        public Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null)
            => MediaPicker.CapturePhotoAsync(options);

        public Task<FileResult> PickVideoAsync(MediaPickerOptions options = null)
            => MediaPicker.PickVideoAsync(options);

        public Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null)
            => MediaPicker.CaptureVideoAsync(options);
    }
}
