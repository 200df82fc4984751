/*
 * Captures a photo through the media picker wrapper, reads it fully into memory, resizes it with a
 * long side of 1920 and returns it as a base64 JPEG Document carrying the given file name. On iOS
 * the image is also rotated according to the display rotation and encoded at quality 90; on other
 * platforms it is encoded at 80 without rotation.
 */
using System.IO;
using System.Threading.Tasks;
using MvvmCross;
using Plugin.ImageEdit;
using Plugin.ImageEdit.Abstractions;
using Ixrono.Argus.App.Core.EssentialsWrappers;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.Models;
using Xamarin.Essentials;

namespace Ixrono.Argus.App.Core.Services
{
    public class PhotoService : IPhotoService
    {
        public async Task<Document> TakePhoto(string fileName)
        {
            var photo = await Mvx.IoCProvider.Resolve<IMediaPickerWrapper>().CapturePhotoAsync();
            // A null photo from the picker is passed on as a null Document, so callers must check
            // for it.
            if (photo == null)
                return null;

            using (var stream = await photo.OpenReadAsync())
            {
                var resizedPhoto = PictureResize(ReadFully(stream), 1920);

                var document = new Document
                {
                    Base64 = System.Convert.ToBase64String(resizedPhoto),
                    Extension = ".jpg",
                    FileName = fileName
                };

                return document;
            }
        }

        private static byte[] ReadFully(Stream input)
        {
            // Copies in 16 KB chunks until Read returns 0, so streams that deliver partial reads
            // are still read whole.
            var buffer = new byte[16 * 1024];
            using (var ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        private static byte[] PictureResize(byte[] picture, int longSide)
        {
            var rotation = DeviceDisplay.MainDisplayInfo.Rotation;

            var image = CrossImageEdit.Current.CreateImage(picture).Resize(longSide);

            if (Mvx.IoCProvider.Resolve<IApplicationSettings>().Platform != Utils.Platform.IOS)
            {
                return image.ToJpeg(80);
            }

            // iOS
            if (rotation == DisplayRotation.Rotation0) image = image.Rotate(90);
            else if (DeviceDisplay.MainDisplayInfo.Rotation == DisplayRotation.Rotation180) image = image.Rotate(270);
            else if (DeviceDisplay.MainDisplayInfo.Rotation == DisplayRotation.Rotation270) image = image.Rotate(180);

            // Example on iOS: at Rotation0 the image turns 90 degrees, at Rotation180 by 270 and
            // at Rotation270 by 180, while Rotation90 leaves it as it is.
            return image.ToJpeg(90);
        }
    }
}
