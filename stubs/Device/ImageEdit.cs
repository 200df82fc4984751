// Stands in for Plugin.ImageEdit, which is not served here: image editing handed on to SkiaSharp.
using System;
using Plugin.ImageEdit.Abstractions;
using SkiaSharp;

namespace Plugin.ImageEdit.Abstractions
{
    /// <summary>
    /// Unlike the plugin's interface, this one has no Crop, ToPng or Resize(width, height), and
    /// Width and Height exist only on EditableImage.
    /// </summary>
    public interface IEditableImage : IDisposable
    {
        IEditableImage Resize(int maxLength);
        IEditableImage Rotate(float degree);
        byte[] ToJpeg(int quality = 90);
    }

    public interface IImageEdit
    {
        IEditableImage CreateImage(byte[] imageArray);
    }
}

namespace Plugin.ImageEdit
{
    public static class CrossImageEdit
    {
        /// <summary>
        /// Here every platform gets this SkiaSharp-backed ImageEdit, whereas the plugin itself
        /// builds a separate implementation for each platform.
        /// </summary>
        private static readonly Lazy<IImageEdit> _current = new Lazy<IImageEdit>(() => new ImageEdit());

        public static IImageEdit Current => _current.Value;
    }

    public class ImageEdit : IImageEdit
    {
        /// <summary>Decodes the image (any format SkiaSharp reads).</summary>
        public IEditableImage CreateImage(byte[] imageArray)
        {
            var bitmap = SKBitmap.Decode(imageArray);
            if (bitmap == null)
                throw new ArgumentException("The data is not an image", nameof(imageArray));
            return new EditableImage(bitmap);
        }
    }

    public class EditableImage : IEditableImage
    {
        private SKBitmap _bitmap;

        public EditableImage(SKBitmap bitmap)
        {
            _bitmap = bitmap;
        }

        public int Width => _bitmap.Width;
        public int Height => _bitmap.Height;

        /// <summary>Scales so the longer side is maxLength, keeping the aspect ratio.</summary>
        public IEditableImage Resize(int maxLength)
        {
            var scale = (double)maxLength / Math.Max(Width, Height);
            return Resize((int)Math.Round(Width * scale), (int)Math.Round(Height * scale));
        }

        public IEditableImage Resize(int width, int height)
        {
            var resized = _bitmap.Resize(new SKImageInfo(Math.Max(1, width), Math.Max(1, height)), SKFilterQuality.High);
            Replace(resized);
            return this;
        }

        /// <summary>Rotates clockwise by the given degrees; the canvas grows to hold the turned image.</summary>
        public IEditableImage Rotate(float degree)
        {
            var radians = degree * Math.PI / 180;
            var sin = Math.Abs(Math.Sin(radians));
            var cos = Math.Abs(Math.Cos(radians));
            var width = (int)Math.Round(Width * cos + Height * sin);
            var height = (int)Math.Round(Width * sin + Height * cos);
            var rotated = new SKBitmap(width, height, _bitmap.ColorType, _bitmap.AlphaType);
            using (var canvas = new SKCanvas(rotated))
            {
                canvas.Clear(SKColors.Transparent);
                canvas.Translate(width / 2f, height / 2f);
                canvas.RotateDegrees(degree);
                canvas.Translate(-Width / 2f, -Height / 2f);
                canvas.DrawBitmap(_bitmap, 0, 0);
            }
            Replace(rotated);
            return this;
        }

        public byte[] ToJpeg(int quality = 90) => Encode(SKEncodedImageFormat.Jpeg, quality);

        public void Dispose() => _bitmap?.Dispose();

        private byte[] Encode(SKEncodedImageFormat format, int quality)
        {
            using (var image = SKImage.FromBitmap(_bitmap))
            using (var data = image.Encode(format, quality))
            {
                return data.ToArray();
            }
        }

        private void Replace(SKBitmap bitmap)
        {
            _bitmap.Dispose();
            _bitmap = bitmap;
        }
    }
}
