// Stands in for the device calls of Xamarin.Essentials, whose netstandard build only throws: a plain device whose state the host sets and whose outputs it can read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>The vibrator: nothing vibrates here.</summary>
    public static class Vibration
    {
        public static void Vibrate(double duration)
        {
        }
    }

    public enum DisplayRotation
    {
        Rotation0 = 1,
        Rotation180 = 3,
        Rotation270 = 4
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(DisplayRotation rotation)
        {
            Rotation = rotation;
        }

        public DisplayRotation Rotation { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>The screen; the host sets it (not rotated unless set).</summary>
        public static DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo(DisplayRotation.Rotation0);
    }

    public class MediaPickerOptions
    {
    }

    /// <summary>A file on disk handed back by the picker.</summary>
    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }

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
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class Locale
    {
        public string Language { get; }
    }

    public class SpeechOptions
    {
        public Locale Locale { get; set; }
    }

    /// <summary>What was spoken.</summary>
    public class Utterance
    {
        public Utterance(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    /// <summary>The speech engine: it reports no voices, so the default voice speaks; what is spoken is recorded in <see cref="Spoken"/>.</summary>
    public static class TextToSpeech
    {
        private static readonly List<Utterance> _spoken = new List<Utterance>();

        public static IReadOnlyList<Utterance> Spoken
        {
            get
            {
                lock (_spoken) return _spoken.ToArray();
            }
        }

        public static Task<IEnumerable<Locale>> GetLocalesAsync() => Task.FromResult<IEnumerable<Locale>>(new Locale[0]);

        public static Task SpeakAsync(string text, SpeechOptions options, CancellationToken cancelToken = default)
        {
            if (string.IsNullOrEmpty(text))
                throw new ArgumentNullException(nameof(text), "Text cannot be null or empty string");
            cancelToken.ThrowIfCancellationRequested();
            lock (_spoken) _spoken.Add(new Utterance(text));
            return Task.CompletedTask;
        }
    }
}
