// Stands in for the Android host's SDK (Android.App, Android.Content, Android.OS and the other non-view
// namespaces), which can't be had here: plain members that keep what the app reads back and read the device
// state from Android.AndroidHost.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android
{
    public class Manifest : Java.Lang.Object
    {
        public class Permission : Java.Lang.Object
        {
            public const string AccessBackgroundLocation = "android.permission.ACCESS_BACKGROUND_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string Bluetooth = "android.permission.BLUETOOTH";
            public const string BluetoothAdmin = "android.permission.BLUETOOTH_ADMIN";
            public const string Camera = "android.permission.CAMERA";
            public const string Vibrate = "android.permission.VIBRATE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { }

    public class RaiseThrowableEventArgs : EventArgs
    {
        public System.Exception Exception { get; }
    }

    public static class AndroidEnvironment
    {
        /// <summary>
        /// This event is never raised in this stub, and the args' Exception has no setter, so it
        /// stays null. Xamarin.Android raises this event for exceptions left unhandled.
        /// </summary>
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public ConfigChanges ConfigurationChanges { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        /// <summary>
        /// The actions are dropped in this stub; Xamarin.Android writes them into the manifest's
        /// intent filter for the class.
        /// </summary>
        public IntentFilterAttribute(string[] actions) { }
    }

    /// <summary>The application: its context is the one the host holds.</summary>
    public class Application : ContextWrapper
    {
        public static Android.Content.Context Context => AndroidHost.Application;
    }

    /// <summary>
    /// An activity: keeps its content view, hands out the views asked for by id (see
    /// <see cref="View.FindViewById{T}"/>), and tells the host when it finishes. The host runs its lifecycle.
    /// </summary>
    public class Activity : ContextThemeWrapper
    {
        internal readonly ViewStore Views = new ViewStore();

        public Activity() { }

        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public View ContentView { get; private set; }
        public bool IsFinishing { get; private set; }
        public Window Window { get; } = new Window();
        public IWindowManager WindowManager => WindowManagerImpl.Instance;

        public virtual void SetContentView(int layoutResID) => Views.Declare(layoutResID);
        public virtual void SetContentView(View view) => ContentView = view;

        public T FindViewById<T>(int id) where T : View => Views.Find<T>(this, ContentView, id);
        public View FindViewById(int id) => Views.Find(this, ContentView, id);
        /// <summary>The activity's views of a type (the host's finger and camera find what they act on).</summary>
        public IEnumerable<T> FindViews<T>() where T : View => Views.All(ContentView).OfType<T>();

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            AndroidHost.OnFinished(this);
        }

        internal void MarkFinishing() => IsFinishing = true;

        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        /// <summary>
        /// Does nothing in this stub; Android plays the given enter and exit animations.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnDestroy() { }

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);
        internal void PerformStart() => OnStart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformDestroy() => OnDestroy();
    }

    /// <summary>A notification as NotificationCompat.Builder built it.</summary>
    public class Notification : Java.Lang.Object
    {
        public const string CategoryService = "service";

        public string ContentTitle { get; set; }
        public string ContentText { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public IList<AndroidX.Core.App.NotificationCompat.Action> Actions { get; } = new List<AndroidX.Core.App.NotificationCompat.Action>();
        public bool AutoCancel { get; set; }
    }

    public enum NotificationImportance { High = 4 }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            // Name and importance are dropped in this stub; Android keeps both on the channel.
            Id = id;
        }

        public string Id { get; }
        public string Description { get; set; }
    }

    /// <summary>The device's notification shade: notifications posted by id, and channels.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<int, Notification> _notifications = new Dictionary<int, Notification>();
        private readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();

        public IReadOnlyDictionary<int, Notification> Notifications => _notifications;

        public void Notify(int id, Notification notification) => _notifications[id] = notification;
        public void Cancel(int id) => _notifications.Remove(id);
        public void CreateNotificationChannel(NotificationChannel channel) => _channels[channel.Id] = channel;
        public NotificationChannel GetNotificationChannel(string channelId) => _channels.TryGetValue(channelId, out var channel) ? channel : null;
    }

    [Flags]
    public enum PendingIntentFlags { CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000 }

    /// <summary>
    /// An intent to be sent later (by a notification): the same kind, request code and target give the same
    /// PendingIntent, whose extras UpdateCurrent replaces.
    /// </summary>
    public class PendingIntent : Java.Lang.Object
    {
        internal static readonly Dictionary<string, PendingIntent> Registry = new Dictionary<string, PendingIntent>();

        private PendingIntent(string kind, Context context, Intent intent)
        {
            Kind = kind;
            Context = context;
            Intent = intent;
        }

        public string Kind { get; }
        public Context Context { get; }
        public Intent Intent { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get("activity", context, requestCode, intent, flags);
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get("broadcast", context, requestCode, intent, flags);

        private static PendingIntent Get(string kind, Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            var key = string.Join("|", kind, requestCode, intent.Action, intent.ComponentType?.FullName, intent.Data);
            if (Registry.TryGetValue(key, out var existing) && !flags.HasFlag(PendingIntentFlags.CancelCurrent))
            {
                if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                    existing.Intent.ReplaceExtras(intent);
                return existing;
            }
            // With CancelCurrent this stub only replaces the registry entry, so the old
            // PendingIntent still sends; Android cancels the old one first.
            return Registry[key] = new PendingIntent(kind, context, new Intent(intent));
        }

        /// <summary>Performs the operation: starts the activity or sends the broadcast.</summary>
        public void Send()
        {
            if (Kind == "activity")
                Context.StartActivity(new Intent(Intent));
            else
                AndroidHost.SendBroadcast(new Intent(Intent));
        }
    }

    public enum StartCommandFlags { None = 0 }

    public enum StartCommandResult { Sticky = 1 }

    /// <summary>A service the host creates on StartService and keeps running until it is stopped.</summary>
    public abstract class Service : ContextWrapper
    {
        public int LastStartId { get; internal set; }
        public int? ForegroundId { get; private set; }

        public abstract IBinder OnBind(Intent intent);
        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual void OnCreate() { }
        public virtual void OnDestroy() { }

        public void StartForeground(int id, Notification notification)
        {
            ForegroundId = id;
            AndroidHost.NotificationManager.Notify(id, notification);
        }

        public void StopForeground(bool removeNotification)
        {
            if (removeNotification && ForegroundId.HasValue)
                AndroidHost.NotificationManager.Cancel(ForegroundId.Value);
            ForegroundId = null;
        }

        /// <summary>Stops the service when startId is its latest start, as Android does.</summary>
        public bool StopSelfResult(int startId)
        {
            if (startId != LastStartId)
                return false;
            return ServiceHost.Stop(GetType());
        }
    }

    internal static class ServiceHost
    {
        private static int _startId;

        public static ComponentName Start(Intent intent)
        {
            var type = intent.ComponentType;
            if (!AndroidHost.Services.TryGetValue(type, out var service))
            {
                // OnCreate and OnStartCommand run before Start returns, on the caller's thread;
                // Android starts the service later, on its main thread.
                service = (Service)Activator.CreateInstance(type);
                AndroidHost.Services[type] = service;
                service.OnCreate();
            }
            service.LastStartId = ++_startId;
            service.OnStartCommand(intent, StartCommandFlags.None, service.LastStartId);
            // Gives an empty name in this stub; Android returns the component of the started
            // service.
            return new ComponentName();
        }

        public static bool Stop(Type type)
        {
            if (type == null || !AndroidHost.Services.TryGetValue(type, out var service))
                return false;
            AndroidHost.Services.Remove(type);
            service.OnDestroy();
            return true;
        }
    }
}

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { ClearTask = 0x00008000, ClearTop = 0x04000000, NewTask = 0x10000000, SingleTop = 0x20000000 }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    public class ComponentName : Java.Lang.Object
    {
    }

    public class ContentResolver : Java.Lang.Object
    {
    }

    /// <summary>
    /// A context: every context of the app shares the host's system services and device state; starting
    /// activities, services and broadcasts goes through the host.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string NotificationService = "notification";

        private static readonly ContentResolver SharedContentResolver = new ContentResolver();

        protected Context() { }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Context ApplicationContext => AndroidHost.Application;
        public ContentResolver ContentResolver => SharedContentResolver;
        public PackageManager PackageManager => PackageManager.Instance;
        public string PackageName => AndroidHost.PackageName;
        public Resources Resources => Resources.Instance;

        /// <summary>
        /// Any id gives a new empty drawable in this stub; Android throws
        /// Resources.NotFoundException for an id it does not have.
        /// </summary>
        public Drawable GetDrawable(int id) => new ResourceDrawable();

        public Permission CheckSelfPermission(string permission) => AndroidHost.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;

        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case NotificationService: return AndroidHost.NotificationManager;
                case LocationService: return AndroidHost.LocationManager;
                case ConnectivityService: return new ConnectivityManager();
                case InputMethodService: return InputMethodManager.Instance;
                case LayoutInflaterService: return LayoutInflater.From(this);
                default: return null;
            }
        }

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            AndroidHost.Receivers.Add((this, receiver, filter));
            return null;
        }

        /// <summary>Throws, as Android does, when the receiver isn't registered on this context.</summary>
        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            var index = AndroidHost.Receivers.FindIndex(r => r.Context == this && r.Receiver == receiver);
            if (index < 0)
                throw new ArgumentException("Receiver not registered: " + receiver);
            AndroidHost.Receivers.RemoveAt(index);
        }

        public virtual void StartActivity(Intent intent) => AndroidHost.StartActivity(this, intent);

        public ComponentName StartService(Intent intent) => Android.App.ServiceHost.Start(intent);
        /// <summary>
        /// Works the same as StartService here. Android also requires the service to call
        /// StartForeground soon after, and nothing here checks that.
        /// </summary>
        public ComponentName StartForegroundService(Intent intent) => Android.App.ServiceHost.Start(intent);
        public bool StopService(Intent intent) => Android.App.ServiceHost.Stop(intent.ComponentType);
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }

        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    /// <summary>An intent: action, data, target class, flags and extras, kept as given.</summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionView = "android.intent.action.VIEW";

        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent(string action) => Action = action;

        public Intent(string action, Android.Net.Uri uri) : this(action) => Data = uri;

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public Intent(Intent original)
        {
            Action = original.Action;
            Data = original.Data;
            ComponentType = original.ComponentType;
            Flags = original.Flags;
            ReplaceExtras(original);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; private set; }
        /// <summary>The class the intent targets (activity, service or receiver), when explicit.</summary>
        public Type ComponentType { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        /// <summary>
        /// The package is ignored in this stub; Android limits the intent to components of that
        /// package.
        /// </summary>
        public Intent SetPackage(string packageName) => this;
        public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { _extras[name] = value; return this; }
        /// <summary>Keeps any object (the host passes objects in place of parcels).</summary>
        public Intent PutExtra(string name, object value) { _extras[name] = value; return this; }
        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value as string : null;
        public int GetIntExtra(string name, int defaultValue) => _extras.TryGetValue(name, out var value) && value is int i ? i : defaultValue;
        public object GetExtra(string name) => _extras.TryGetValue(name, out var value) ? value : null;

        public Intent ReplaceExtras(Intent src)
        {
            _extras.Clear();
            foreach (var pair in src._extras)
                _extras[pair.Key] = pair.Value;
            return this;
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> _actions = new List<string>();

        public IntentFilter(string action) => _actions.Add(action);

        public bool HasAction(string action) => _actions.Contains(action);
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }

    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum PackageInfoFlags { }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
        public long LongVersionCode { get; set; }
    }

    /// <summary>Knows the app's own package, versioned as the host sets it.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public class NameNotFoundException : System.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != AndroidHost.PackageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo { VersionName = AndroidHost.VersionName, VersionCode = AndroidHost.VersionCode, LongVersionCode = AndroidHost.VersionCode };
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>The app's resources: display metrics and colours from the host; fonts and themes by id.</summary>
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        public class Theme : Java.Lang.Object
        {
        }

        public class NotFoundException : System.Exception
        {
            public NotFoundException(string message) : base(message) { }
        }

        public DisplayMetrics DisplayMetrics => AndroidHost.DisplayMetrics;

        public Color GetColor(int id, Theme theme) => new Color(ColorOf(id));
        /// <summary>
        /// Any id gives a new empty typeface in this stub; Android loads the font resource and
        /// throws NotFoundException for an unknown id.
        /// </summary>
        public Typeface GetFont(int id) => new Typeface();
        public Theme NewTheme() => new Theme();

        internal static int ColorOf(int id)
            => AndroidHost.Colors.TryGetValue(id, out var argb) ? argb : throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
    }
}

namespace Android.OS
{
    public class Build : Java.Lang.Object
    {
        public class VERSION : Java.Lang.Object
        {
            public static string Release => AndroidHost.Release;
            public static BuildVersionCodes SdkInt => AndroidHost.SdkInt;
        }
    }

    public enum BuildVersionCodes { M = 23, O = 26, P = 28, Q = 29 }

    public class Bundle : Java.Lang.Object
    {
        /// <summary>
        /// A Bundle holds no entries in this stub, so Remove has nothing to do.
        /// </summary>
        public void Remove(string key) { }
    }

    public interface IBinder
    {
    }

    public class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
    }

    /// <summary>Runs posted work after its delay (on a pool thread: there is no UI thread here).</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper) { }

        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis)
        {
            System.Threading.Tasks.Task.Delay(TimeSpan.FromMilliseconds(delayMillis)).ContinueWith(_ => r.Run());
            return true;
        }
    }

    public static class SystemClock
    {
        /// <summary>Milliseconds since boot (here: the host machine's monotonic clock, which counts from its boot); monotonic.</summary>
        public static long ElapsedRealtime() => Stopwatch.GetTimestamp() / (Stopwatch.Frequency / 1000);

        public static long ElapsedRealtimeNanos() => Stopwatch.GetTimestamp() * (1000000000L / Stopwatch.Frequency);
    }
}

namespace Android.Provider
{
    public class Settings : Java.Lang.Object
    {
        public class Secure : Java.Lang.Object
        {
            public const string AndroidId = "android_id";

            /// <summary>
            /// Only android_id has a value in this stub; Android also answers the other secure
            /// settings.
            /// </summary>
            public static string GetString(ContentResolver resolver, string name) => name == AndroidId ? AndroidHost.AndroidId : null;
        }
    }
}

namespace Android.Net
{
    /// <summary>A URI kept as its text.</summary>
    public abstract class Uri : Java.Lang.Object
    {
        private const string Unreserved = "_-!.~'()*";

        public static Uri Parse(string uriString) => new StringUri(uriString);

        /// <summary>Percent-encodes UTF-8 bytes of every character but letters, digits and _-!.~'()*.</summary>
        public static string Encode(string s)
        {
            if (s == null)
                return null;
            var builder = new StringBuilder();
            foreach (var b in Encoding.UTF8.GetBytes(s))
            {
                var c = (char)b;
                if (b < 128 && (char.IsLetterOrDigit(c) || Unreserved.IndexOf(c) >= 0))
                    builder.Append(c);
                else
                    builder.Append('%').Append(b.ToString("X2"));
            }
            return builder.ToString();
        }

        private sealed class StringUri : Uri
        {
            private readonly string _text;

            public StringUri(string text) => _text = text;

            public override string ToString() => _text;
        }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected { get; internal set; }
    }

    /// <summary>The active network is there while the host is connected.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => AndroidHost.IsConnected ? new NetworkInfo { IsConnected = true } : null;
    }
}

namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object
    {
    }
}

namespace Android.Speech.Tts
{
    public class UtteranceProgressListener : Java.Lang.Object
    {
    }
}

namespace Android.Gestures
{
    public class GestureOverlayView : Java.Lang.Object
    {
    }
}

namespace Android.Locations
{
    public enum Availability { }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider) => Provider = provider;

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Speed { get; set; }
        public float Bearing { get; set; }
        public float Accuracy { get; set; }
        public long Time { get; set; }
        public long ElapsedRealtimeNanos { get; set; }
    }

    /// <summary>
    /// The device's location service: providers on or off as the host sets them; the fixes the host feeds
    /// are kept as last known and go to the listeners registered for their provider.
    /// </summary>
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        private readonly Dictionary<string, Location> _lastKnown = new Dictionary<string, Location>();
        private readonly List<(string Provider, ILocationListener Listener)> _listeners = new List<(string, ILocationListener)>();

        public bool IsProviderEnabled(string provider) => AndroidHost.EnabledProviders.Contains(provider);

        public Location GetLastKnownLocation(string provider) => _lastKnown.TryGetValue(provider, out var location) ? location : null;

        /// <summary>
        /// minTime and minDistance are ignored in this stub, so every fix fed for the provider
        /// reaches the listener; Android uses them to space and filter updates.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            lock (_listeners)
                _listeners.Add((provider, listener));
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            lock (_listeners)
                _listeners.RemoveAll(l => l.Listener == listener);
        }

        internal void Feed(Location location)
        {
            _lastKnown[location.Provider] = location;
            List<ILocationListener> listeners;
            lock (_listeners)
                listeners = _listeners.Where(l => l.Provider == location.Provider).Select(l => l.Listener).ToList();
            // Listeners run on the thread that feeds the fix; Android calls them on the looper of
            // the thread that registered them.
            foreach (var listener in listeners)
                listener.OnLocationChanged(location);
        }
    }
}

namespace Android.Media
{
    public enum Orientation { Undefined = 0, Rotate180 = 3, Rotate90 = 6, Rotate270 = 8 }

    /// <summary>EXIF tags of an image file; no reader is rebuilt here, so each tag reads as its default.</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        public ExifInterface(string filename) { }

        public int GetAttributeInt(string tag, int defaultValue) => defaultValue;
    }

    public enum RingtoneType { Notification = 2, Alarm = 4 }

    public class RingtoneManager : Java.Lang.Object
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
            => Android.Net.Uri.Parse("content://settings/system/" + (type == RingtoneType.Alarm ? "alarm_alert" : type == RingtoneType.Notification ? "notification_sound" : "ringtone"));
    }
}

namespace Android.Graphics
{
    /// <summary>An ARGB colour.</summary>
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb) => _argb = argb;

        public int ToArgb() => _argb;

        public override string ToString() => "#" + _argb.ToString("X8");
    }

    [Flags]
    public enum PaintFlags { UnderlineText = 8, StrikeThruText = 16 }

    public enum TypefaceStyle { Normal = 0 }

    public class Typeface : Java.Lang.Object
    {
        internal Typeface() { }
    }

    public class Rect : Java.Lang.Object
    {
        public Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }

        /// <summary>Left and top edges are inside, right and bottom edges outside; an empty rectangle holds nothing.</summary>
        public bool Contains(int x, int y) => Left < Right && Top < Bottom && x >= Left && x < Right && y >= Top && y < Bottom;
    }

    /// <summary>A bitmap holding encoded image bytes (nothing is decoded or drawn here).</summary>
    public class Bitmap : Java.Lang.Object
    {
        public Bitmap(byte[] data)
        {
            Data = data ?? new byte[0];
        }

        public byte[] Data { get; private set; }

        public class CompressFormat : Java.Lang.Object
        {
            private CompressFormat() { }

            public static CompressFormat Png { get; } = new CompressFormat();
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Writes the stored bytes unchanged and ignores format and quality; Android encodes
            // the pixels in the given format and quality.
            stream.Write(Data, 0, Data.Length);
            return true;
        }

        public void Recycle()
        {
            // After this, Compress writes nothing; Android throws when a recycled bitmap is
            // compressed.
            Data = new byte[0];
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutHeight { get; set; }
            public int OutWidth { get; set; }
        }

        /// <summary>The file's bytes, or null for a missing file or a bounds-only decode (no decoder is rebuilt).</summary>
        public static Bitmap DecodeFile(string pathName, Options opts)
            => opts?.InJustDecodeBounds == true || !File.Exists(pathName) ? null : new Bitmap(File.ReadAllBytes(pathName));

        /// <summary>
        /// Any id gives an empty bitmap in this stub; Android decodes the resource's image.
        /// </summary>
        public static Bitmap DecodeResource(Resources res, int id) => new Bitmap(null);
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }

    /// <summary>A drawable resource.</summary>
    public class ResourceDrawable : Drawable
    {
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Sp = 2 }

    public enum DisplayMetricsDensity { Xxhigh = 480 }

    public interface IAttributeSet
    {
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }
        public DisplayMetricsDensity DensityDpi { get; set; }
        public int HeightPixels { get; set; }
        public int WidthPixels { get; set; }

        internal void SetTo(DisplayMetrics other)
        {
            Density = other.Density;
            DensityDpi = other.DensityDpi;
            HeightPixels = other.HeightPixels;
            WidthPixels = other.WidthPixels;
        }
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
    }
}

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }

    /// <summary>Play Services are there as the host says.</summary>
    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Context context) => AndroidHost.PlayServicesAvailable ? ConnectionResult.Success : ConnectionResult.ServiceMissing;
    }
}
