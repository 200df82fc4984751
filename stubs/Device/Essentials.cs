// Stands in for the device calls of Xamarin.Essentials, whose netstandard build only throws: a plain device whose state the host sets and whose outputs it can read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>Records each vibration asked for in <see cref="Vibrations"/>.</summary>
    public static class Vibration
    {
        private static readonly List<TimeSpan> _vibrations = new List<TimeSpan>();

        public static IReadOnlyList<TimeSpan> Vibrations
        {
            get
            {
                lock (_vibrations) return _vibrations.ToArray();
            }
        }

        public static void Vibrate(double duration)
        {
            lock (_vibrations) _vibrations.Add(TimeSpan.FromMilliseconds(duration));
        }
    }

    public enum DisplayRotation
    {
        Unknown = 0,
        Rotation0 = 1,
        Rotation90 = 2,
        Rotation180 = 3,
        Rotation270 = 4
    }

    public enum DisplayOrientation
    {
        Unknown = 0,
        Portrait = 1,
        Landscape = 2
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
            Rotation = rotation;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
        public DisplayRotation Rotation { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>The screen; the host sets it (a portrait phone screen unless set).</summary>
        public static DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo(1080, 1920, 2.625, DisplayOrientation.Portrait, DisplayRotation.Rotation0);
    }

    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    /// <summary>A file on disk handed back by the picker.</summary>
    public class FileResult
    {
        public FileResult(string fullPath, string contentType = null)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
            ContentType = contentType;
        }

        public string FullPath { get; }
        public string FileName { get; set; }
        public string ContentType { get; set; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    /// <summary>
    /// The camera and gallery: each capture or pick hands back the file the host set in
    /// <see cref="NextPhotoPath"/> / <see cref="NextVideoPath"/> and clears it; with none set the user
    /// cancelled, which gives null.
    /// </summary>
    public static class MediaPicker
    {
        public static bool IsCaptureSupported { get; set; } = true;

        public static string NextPhotoPath { get; set; }

        public static string NextVideoPath { get; set; }

        public static Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Take(true);

        public static Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null)
        {
            if (!IsCaptureSupported)
                throw new FeatureNotSupportedException();
            return Take(true);
        }

        public static Task<FileResult> PickVideoAsync(MediaPickerOptions options = null) => Take(false);

        public static Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null)
        {
            if (!IsCaptureSupported)
                throw new FeatureNotSupportedException();
            return Take(false);
        }

        private static readonly object _lock = new object();

        private static Task<FileResult> Take(bool photo)
        {
            string path;
            lock (_lock)
            {
                path = photo ? NextPhotoPath : NextVideoPath;
                if (photo) NextPhotoPath = null;
                else NextVideoPath = null;
            }
            return Task.FromResult(path == null ? null : new FileResult(path, photo ? "image/jpeg" : "video/mp4"));
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class Locale
    {
        public Locale(string language, string country, string name, string id)
        {
            Language = language;
            Country = country;
            Name = name;
            Id = id;
        }

        public string Language { get; }
        public string Country { get; }
        public string Name { get; }
        public string Id { get; }
    }

    public class SpeechOptions
    {
        public Locale Locale { get; set; }
        public float? Pitch { get; set; }
        public float? Volume { get; set; }
    }

    /// <summary>What was spoken, with the options it was spoken with.</summary>
    public class Utterance
    {
        public Utterance(string text, SpeechOptions options)
        {
            Text = text;
            Options = options;
        }

        public string Text { get; }
        public SpeechOptions Options { get; }
    }

    /// <summary>The speech engine: its voices are <see cref="Locales"/>, which the host fills; what is spoken is recorded in <see cref="Spoken"/>.</summary>
    public static class TextToSpeech
    {
        private static readonly List<Utterance> _spoken = new List<Utterance>();

        public static List<Locale> Locales { get; } = new List<Locale>();

        public static IReadOnlyList<Utterance> Spoken
        {
            get
            {
                lock (_spoken) return _spoken.ToArray();
            }
        }

        public static Task<IEnumerable<Locale>> GetLocalesAsync()
        {
            lock (Locales) return Task.FromResult<IEnumerable<Locale>>(Locales.ToArray());
        }

        public static Task SpeakAsync(string text, CancellationToken cancelToken = default) => SpeakAsync(text, null, cancelToken);

        public static Task SpeakAsync(string text, SpeechOptions options, CancellationToken cancelToken = default)
        {
            if (string.IsNullOrEmpty(text))
                throw new ArgumentNullException(nameof(text), "Text cannot be null or empty string");
            cancelToken.ThrowIfCancellationRequested();
            lock (_spoken) _spoken.Add(new Utterance(text, options));
            return Task.CompletedTask;
        }
    }
}
