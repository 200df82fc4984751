/*
 * Loads a photo file as a size-bounded, orientation-corrected JPEG byte array. ReadBitmapFromFile
 * first reads only the image bounds and lets CalculateInSampleSize pick a power-of-two downscale
 * factor. It then decodes the reduced bitmap and encodes it to PNG bytes. Finally it reads the
 * file's EXIF orientation and passes the bytes to RotateImage, which turns the image and
 * re-encodes it as JPEG at quality 80.
 */
using System.IO;
using Android.Graphics;
using Android.Media;
using Plugin.ImageEdit;
using Plugin.ImageEdit.Abstractions;
using Java.IO;

namespace Ixrono.Argus.App.Droid.Extensions
{
    public static class BitmapExtensions
    {
        public static byte[] ReadBitmapFromFile(this Java.IO.File file, int maxSize)
        {
            if (file == null) return null;

            // The limit is halved before sampling; for example, maxSize 2000 asks for at least
            // 1000 px on each side.
            maxSize /= 2;

            using var stream = new MemoryStream();
            
            // A bounds-only decode fills OutWidth and OutHeight without allocating any pixels.
            var opts = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeFile(file.Path, opts);

            var options = new BitmapFactory.Options
            {
                InSampleSize = opts.CalculateInSampleSize(maxSize, maxSize)
            };

            var bitmap = BitmapFactory.DecodeFile(file.Path, options);
            // Null is returned when the file cannot be decoded as an image.
            if (bitmap == null) return null;

            bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
            var bitmapData = stream.ToArray();
            // Recycle releases the native pixel memory; from here on only the PNG bytes are used.
            bitmap.Recycle();

            var orientation = (Orientation)new ExifInterface(file.Path).GetAttributeInt(ExifInterface.TagOrientation,
                (int)Orientation.Undefined);

            return orientation.RotateImage(bitmapData);
        }
        
        /// <summary>
        /// The factor doubles while both halved dimensions still reach the request, so each side
        /// stays at or above it. Example: for 4000x3000 with a 1000x1000 request, the halves are
        /// 2000x1500. Factor 1 passes, so it becomes 2; then 1500/2 = 750 fails, so the result is 2
        /// and the image decodes at 2000x1500.
        /// </summary>
        public static int CalculateInSampleSize(this BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            int height = options.OutHeight;
            int width = options.OutWidth;

            int inSampleSize = 1;

            if (height > reqHeight || width > reqWidth) {
                var halfHeight = height / 2;
                var halfWidth = width / 2;
            
                while ((halfHeight / inSampleSize) >= reqHeight &&
                       (halfWidth / inSampleSize) >= reqWidth) {
                    inSampleSize *= 2;
                }
            }

            return inSampleSize;
        }

        public static byte[] RotateImage(this Orientation orientation, byte[] picture)
        {
            var editable = CrossImageEdit.Current.CreateImage(picture);

            // Any orientation other than the three rotations, such as Undefined or Normal, is only
            // re-encoded to JPEG without turning.
            return orientation switch
            {
                Orientation.Rotate90 => editable.Rotate(90).ToJpeg(80),
                Orientation.Rotate180 => editable.Rotate(180).ToJpeg(80),
                Orientation.Rotate270 => editable.Rotate(270).ToJpeg(80),
                _ => editable.ToJpeg(80)
            };
        }
    }
}
