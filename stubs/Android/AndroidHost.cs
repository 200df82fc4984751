// Stands in for the Android host (the device and its system services), which can't be had here: the device
// state the app reads, set in one place by whoever plays the host (a test or the example).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Util;

namespace Android
{
    /// <summary>An Android permission request the app made, waiting for the user's answer.</summary>
    public class PermissionRequest
    {
        public PermissionRequest(Activity activity, string[] permissions, int requestCode)
        {
            Activity = activity;
            Permissions = permissions;
            RequestCode = requestCode;
        }

        public Activity Activity { get; }
        public string[] Permissions { get; }
        public int RequestCode { get; }
    }

    /// <summary>
    /// The device: its ids, locale, SDK level, granted permissions, providers, network, display and colours;
    /// the system services every context shares (notifications, location, connectivity); the activities,
    /// services and receivers started; and the host's own actions (feed a GPS fix, answer a permission
    /// request, tap a notification, send a broadcast, press back, launch an activity).
    /// </summary>
    public static class AndroidHost
    {
        private static readonly List<Activity> _launched = new List<Activity>();

        static AndroidHost() => Reset();

        public static string AndroidId { get; set; }
        public static string PackageName { get; set; }
        public static string VersionName { get; set; }
        public static int VersionCode { get; set; }
        public static BuildVersionCodes SdkInt { get; set; }
        public static string Release { get; set; }
        public static bool PlayServicesAvailable { get; set; }
        public static bool IsConnected { get; private set; }
        public static ISet<string> GrantedPermissions { get; private set; }
        public static ISet<string> EnabledProviders { get; private set; }
        /// <summary>Colour resources by id (ARGB), as Resources.GetColor and ContextCompat.GetColor read them.</summary>
        public static IDictionary<int, int> Colors { get; private set; }
        public static DisplayMetrics DisplayMetrics { get; private set; }

        public static Application Application { get; private set; }
        public static NotificationManager NotificationManager { get; private set; }
        public static LocationManager LocationManager { get; private set; }
        public static IList<PermissionRequest> PermissionRequests { get; private set; }
        /// <summary>Every intent handed to StartActivity, in order (views, dialer, browser, maps...).</summary>
        public static IList<Intent> StartedActivities { get; private set; }
        public static IList<string> ViewErrors { get; private set; }
        public static IDictionary<Type, Service> Services { get; private set; }
        internal static List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> Receivers { get; private set; }

        /// <summary>Set by the MvvmCross layer: takes an activity intent (returns false to leave it to the host).</summary>
        internal static Func<Intent, bool> ActivityStarter { get; set; }
        internal static Action<Activity> ActivityFinished { get; set; }
        internal static Func<Activity> TopActivityProvider { get; set; }

        /// <summary>The activity on top: the presenter's top view, else the last activity the host launched.</summary>
        public static Activity TopActivity => TopActivityProvider?.Invoke() ?? _launched.LastOrDefault();

        /// <summary>Back to a fresh device with default state (nothing granted, connected, GPS and network on); running services are destroyed and open permission requests refused.</summary>
        public static void Reset()
        {
            // As when the process ends: the running services are destroyed first.
            foreach (var service in Services?.Values.ToList() ?? new List<Service>())
                service.OnDestroy();
            // Its open permission dialogs go too: they answer as refused, so nothing of the old app waits on a later app's answer.
            while (PermissionRequests?.Count > 0)
                AnswerPermissionRequest(false);
            AndroidId = Guid.NewGuid().ToString("N").Substring(0, 16);
            PackageName = "ixrono.argus.app.droid";
            VersionName = "1.0.0";
            VersionCode = 1;
            SdkInt = BuildVersionCodes.Q;
            Release = "10";
            PlayServicesAvailable = true;
            IsConnected = true;
            Java.Util.Locale.Default = new Java.Util.Locale("en", "US");
            GrantedPermissions = new HashSet<string>();
            EnabledProviders = new HashSet<string> { LocationManager.GpsProvider, LocationManager.NetworkProvider };
            Colors = new Dictionary<int, int>();
            DisplayMetrics = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3f, DensityDpi = DisplayMetricsDensity.Xxhigh };
            Application = new Application();
            NotificationManager = new NotificationManager();
            LocationManager = new LocationManager();
            PermissionRequests = new List<PermissionRequest>();
            StartedActivities = new List<Intent>();
            ViewErrors = new List<string>();
            Services = new Dictionary<Type, Service>();
            Receivers = new List<(Context, BroadcastReceiver, IntentFilter)>();
            _launched.Clear();
            ActivityStarter = null;
            ActivityFinished = null;
            TopActivityProvider = null;
            PendingIntent.Registry.Clear();
            _layouts.Clear();
        }

        /// <summary>The permissions of protection level "normal" among those the app may declare: Android grants them at install.</summary>
        private static readonly string[] NormalPermissions =
        {
            Manifest.Permission.Bluetooth, Manifest.Permission.BluetoothAdmin, Manifest.Permission.Vibrate,
            "android.permission.INTERNET", "android.permission.ACCESS_NETWORK_STATE", "android.permission.FOREGROUND_SERVICE"
        };

        /// <summary>
        /// Installs the app from its manifest and resources (a folder with values/ and layout/), as the system does
        /// from its package: the normal permissions the manifest declares are granted (dangerous ones are asked for at
        /// run time), each colour of the values files gets the id its Resource.Color class gives that name, and each
        /// layout's views with an id are known by the class they declare (see <see cref="LayoutViews"/>).
        /// </summary>
        public static void Install(string manifestPath, string resourcesFolder, Type resource)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            GrantedPermissions.UnionWith(XDocument.Load(manifestPath).Descendants("uses-permission")
                .Select(p => (string)p.Attribute(android + "name")).Intersect(NormalPermissions));
            foreach (var color in Directory.GetFiles(Path.Combine(resourcesFolder, "values"), "*.xml").SelectMany(f => XDocument.Load(f).Descendants("color")))
            {
                var id = resource.GetNestedType("Color").GetField((string)color.Attribute("name"));
                var hex = color.Value.Trim().TrimStart('#');
                if (id != null)
                    Colors[(int)id.GetValue(null)] = unchecked((int)(uint.Parse(hex, NumberStyles.HexNumber) | (hex.Length == 6 ? 0xFF000000 : 0)));
            }
            var ids = resource.GetNestedType("Id");
            var classes = new[] { typeof(Android.Views.View).Assembly, resource.Assembly }.SelectMany(a => a.GetTypes())
                .GroupBy(t => t.FullName, StringComparer.OrdinalIgnoreCase).ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
            foreach (var layout in resource.GetNestedType("Layout").GetFields())
            {
                var file = Path.Combine(resourcesFolder, "layout", layout.Name + ".xml");
                if (!File.Exists(file))
                    continue;
                _layouts[(int)layout.GetValue(null)] = XDocument.Load(file).Descendants()
                    .Select(v => (Id: ids.GetField(((string)v.Attribute(android + "id"))?.Replace("@+id/", "") ?? ""), Element: v.Name.LocalName))
                    .Where(v => v.Id != null)
                    .Select(v => (v.Id, Type: ViewClass(v.Element, classes)))
                    .Where(v => v.Type != null)
                    .GroupBy(v => (int)v.Id.GetValue(null)).ToDictionary(g => g.Key, g => g.First().Type);
            }
        }

        private static readonly Dictionary<int, Dictionary<int, Type>> _layouts = new Dictionary<int, Dictionary<int, Type>>();

        /// <summary>The views with an id that a layout declares, by id, with the class each names.</summary>
        internal static IReadOnlyDictionary<int, Type> LayoutViews(int layoutId)
            => _layouts.TryGetValue(layoutId, out var views) ? views : new Dictionary<int, Type>();

        /// <summary>A layout element's class among the classes by full name, as the inflater finds it: a plain name in android.widget, android.view or android.webkit.</summary>
        private static Type ViewClass(string name, IReadOnlyDictionary<string, Type> classes)
            => (name.Contains('.') ? new[] { name } : new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(p => p + name))
                .Select(n => classes.TryGetValue(n, out var type) ? type : null).FirstOrDefault(t => t != null);

        /// <summary>A GPS (or network) fix: kept as last known and handed to the listeners registered for it.</summary>
        public static void FeedLocation(double latitude, double longitude, float speed = 0, float bearing = 0, float accuracy = 5, string provider = LocationManager.GpsProvider)
            => LocationManager.Feed(new Location(provider)
            {
                Latitude = latitude,
                Longitude = longitude,
                Speed = speed,
                Bearing = bearing,
                Accuracy = accuracy,
                Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ElapsedRealtimeNanos = SystemClock.ElapsedRealtimeNanos()
            });

        /// <summary>
        /// Delivers a broadcast: an explicit intent (a receiver class) to a new instance of that receiver, an
        /// implicit one to every registered receiver whose filter has its action.
        /// </summary>
        public static void SendBroadcast(Intent intent)
        {
            if (intent.ComponentType != null)
            {
                var receiver = (BroadcastReceiver)Activator.CreateInstance(intent.ComponentType);
                receiver.OnReceive(Application, intent);
                return;
            }
            foreach (var (context, receiver, _) in Receivers.Where(r => r.Filter.HasAction(intent.Action)).ToList())
                receiver.OnReceive(context, intent);
        }

        /// <summary>Taps a posted notification (its content intent) or one of its action buttons.</summary>
        public static bool TapNotification(int id, int? actionIndex = null)
        {
            if (!NotificationManager.Notifications.TryGetValue(id, out var notification))
                return false;
            var pendingIntent = actionIndex.HasValue ? notification.Actions[actionIndex.Value].ActionIntent : notification.ContentIntent;
            if (pendingIntent == null)
                return false;
            if (!actionIndex.HasValue && notification.AutoCancel)
                NotificationManager.Cancel(id);
            pendingIntent.Send();
            return true;
        }

        /// <summary>
        /// The user answers the oldest pending permission request: granting adds its permissions to the granted
        /// set; the requesting activity gets each permission's state.
        /// </summary>
        public static bool AnswerPermissionRequest(bool grant)
        {
            var request = PermissionRequests.FirstOrDefault();
            if (request == null)
                return false;
            PermissionRequests.RemoveAt(0);
            if (grant)
                GrantedPermissions.UnionWith(request.Permissions);
            var results = request.Permissions.Select(p => GrantedPermissions.Contains(p) ? Permission.Granted : Permission.Denied).ToArray();
            request.Activity?.OnRequestPermissionsResult(request.RequestCode, request.Permissions, results);
            return true;
        }

        /// <summary>The back key: the top activity's OnBackPressed.</summary>
        public static void Back() => TopActivity?.OnBackPressed();

        /// <summary>Creates the activity and runs OnCreate, OnStart, OnResume, as the system does for a launch.</summary>
        public static Activity Launch(Type activityType)
        {
            var activity = (Activity)Activator.CreateInstance(activityType);
            _launched.Add(activity);
            activity.PerformCreate(null);
            activity.PerformStart();
            activity.PerformResume();
            return activity;
        }

        public static TActivity Launch<TActivity>() where TActivity : Activity => (TActivity)Launch(typeof(TActivity));

        internal static void StartActivity(Context context, Intent intent)
        {
            StartedActivities.Add(intent);
            if (intent.ComponentType == null || !typeof(Activity).IsAssignableFrom(intent.ComponentType))
                return;
            if (ActivityStarter?.Invoke(intent) == true)
                return;
            Launch(intent.ComponentType);
        }

        /// <summary>Another activity came on top: activities declared NoHistory finish.</summary>
        internal static void OnActivityShown(Activity shown)
        {
            foreach (var activity in _launched.Where(a => a != shown && a.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true).ToList())
                activity.Finish();
        }

        internal static void OnFinished(Activity activity)
        {
            if (_launched.Remove(activity))
                return;
            ActivityFinished?.Invoke(activity);
        }
    }
}
