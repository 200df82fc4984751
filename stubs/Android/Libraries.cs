// Stands in for Android-side libraries that can't be had here: Microsoft.AppCenter (crash and analytics
// reporting: sends nothing), Xamarin.Controls.SignaturePad (a pad the host draws on) and
// Xamarin.Essentials.Platform (its initialisation).
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params object[] attachments)
        {
        }
    }
}

namespace Xamarin.Controls
{
    /// <summary>
    /// A signature pad: blank until the host draws a stroke (<see cref="DrawStroke"/>), which raises
    /// StrokeCompleted; Clear empties it and raises Cleared.
    /// </summary>
    public class SignaturePadView : RelativeLayout
    {
        private readonly List<IReadOnlyList<PointF>> _strokes = new List<IReadOnlyList<PointF>>();

        public SignaturePadView(Context context) : base(context)
        {
            Caption = new TextView(context);
            ClearLabel = new TextView(context);
            SignaturePrompt = new TextView(context);
            SignatureLine = new View(context);
            AddView(SignatureLine);
            AddView(Caption);
            AddView(SignaturePrompt);
            AddView(ClearLabel);
        }

        public SignaturePadView(Context context, IAttributeSet attrs) : this(context) { }

        public event EventHandler StrokeCompleted;
        public event EventHandler Cleared;

        public TextView Caption { get; }
        public TextView ClearLabel { get; }
        public TextView SignaturePrompt { get; }
        public View SignatureLine { get; }
        public bool IsBlank => _strokes.Count == 0;

        public void DrawStroke(params PointF[] points)
        {
            _strokes.Add(points);
            StrokeCompleted?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            _strokes.Clear();
            Cleared?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Null while blank; otherwise the strokes' points as text bytes (nothing is rendered here).</summary>
        public Bitmap GetImage(bool shouldCrop = true, bool keepAspectRatio = true)
            => IsBlank ? null : new Bitmap(System.Text.Encoding.UTF8.GetBytes(string.Join(";", _strokes.ConvertAll(s => string.Join(" ", System.Linq.Enumerable.Select(s, p => p.X + "," + p.Y))))));
    }
}

namespace Android.Graphics
{
    public struct PointF
    {
        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; }
        public float Y { get; }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Activity activity, Bundle bundle)
        {
        }
    }
}
