/*
 * Puts the Xamarin.Essentials media picker behind an interface: a flag says whether capture is
 * supported, and four calls pick or capture a photo or video, each returning a FileResult task.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Ixrono.Argus.App.Core.EssentialsWrappers
{
    public interface IMediaPickerWrapper
    {
        bool IsCaptureSupported { get; }

        Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null);

        Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null);

        Task<FileResult> PickVideoAsync(MediaPickerOptions options = null);

        Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null);
    }
}
