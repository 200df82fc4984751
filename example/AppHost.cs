// The host's part of the start (Android can't be had here): starts the stand-in server unless one is
// named, points the stand-in device's storage and resources at folders, launches the project's
// SplashScreen (whose setup is the project's Setup) and reads and drives the screen it shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Android;
using Android.Graphics;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Droid;
using Ixrono.Argus.Stubs.Server;
using Microsoft.AspNetCore.Builder;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Plugin.File;
using MvvmCross.Plugin.ResourceLoader;
using MvvmCross.Views;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Xamarin.Controls;
using ZXing;
using ZXing.Mobile;
using ZXing.OneD;

namespace Ixrono.Argus.Example
{
    /// <summary>
    /// Drives the running app from outside: each action goes through the current view model or the
    /// AndroidHost device state and then awaits SettleAsync, so the next Screen or Get sees the app
    /// after its background work. Instances come only from StartAsync; DisposeAsync finishes the
    /// screens, resets the device and stops the server only if StartAsync started it.
    /// </summary>
    public sealed class AppHost : IAsyncDisposable
    {
        /// <summary>
        /// Set only when StartAsync started the server itself, so a server given by address is
        /// never stopped here.
        /// </summary>
        private WebApplication _server;
        /// <summary>
        /// This and the next two fields are positions in append-only lists (Dialogs.Shown,
        /// StartedActivities, TextToSpeech.Spoken); Render(true) moves them to the end, so Screen
        /// reports only what appeared since its previous call.
        /// </summary>
        private int _dialogsSeen;
        private int _activitiesSeen;
        /// <summary>
        /// Starts at the number of utterances already spoken, so speech from an earlier host in the
        /// same process is not reported.
        /// </summary>
        private int _spokenSeen = Xamarin.Essentials.TextToSpeech.Spoken.Count;
        /// <summary>The notifications printed; one posted again under the same id is a new one.</summary>
        private readonly HashSet<Android.App.Notification> _notificationsSeen = new HashSet<Android.App.Notification>();

        /// <summary>The server's base address, e.g. http://127.0.0.1:5099.</summary>
        public string ServerUrl { get; private set; }

        /// <summary>The environment to sign in with: the server's address and its "test" environment.</summary>
        public string Environment => ServerUrl + "/test";

        /// <summary>
        /// Order matters: the device is reset before Install adds granted permissions and colours
        /// to the fresh sets, and dialogs, Bluetooth and the file store are replaced before the
        /// SplashScreen launch can use them.
        /// </summary>
        public static async Task<AppHost> StartAsync(string serverUrl = null, string dataDir = null)
        {
            var host = new AppHost();
            if (serverUrl == null)
            {
                host._server = await StubServer.StartAsync();
                // Uses the first address the started server listens on.
                serverUrl = host._server.Urls.First();
            }
            host.ServerUrl = serverUrl.TrimEnd('/');
            // Destroys services and refuses permission requests left by an earlier host in the
            // same process.
            AndroidHost.Reset();
            var app = Path.Combine(AppContext.BaseDirectory, "App");
            AndroidHost.Install(Path.Combine(app, "AndroidManifest.xml"), app, typeof(Resource));
            CrossBluetoothLE.Current = new BluetoothLE();
            MvxAndroidSetupSingleton.Reset();
            UserDialogs.Instance = new RecordingUserDialogs();
            // Without dataDir each host gets its own folder named "argus-" plus 32 hex digits
            // under the temp path, so runs share no stored data; passing the same dataDir keeps
            // data across hosts.
            MvxFileStore.DefaultRootFolder = dataDir ?? Path.Combine(Path.GetTempPath(), "argus-" + Guid.NewGuid().ToString("N"));
            MvxResourceLoader.Root = Path.Combine(AppContext.BaseDirectory, "Assets");
            // Launch runs OnCreate, OnStart and OnResume before returning; SettleAsync then waits
            // for the first screen to stop changing.
            AndroidHost.Launch<SplashScreen>();
            await host.SettleAsync();
            return host;
        }

        /// <summary>
        /// Resolved anew on each read; the cast throws if the registered presenter is of another
        /// type.
        /// </summary>
        public MvxAndroidViewPresenter Presenter => (MvxAndroidViewPresenter)Mvx.IoCProvider.Resolve<IMvxAndroidViewPresenter>();

        /// <summary>
        /// Null when there is no activity or the activity is not an MvvmCross view.
        /// </summary>
        public object ViewModel => (Presenter.CurrentActivity as IMvxView)?.ViewModel;

        public RecordingUserDialogs Dialogs => (RecordingUserDialogs)UserDialogs.Instance;

        /// <summary>Follows a path such as "MyTours.Tours[0].AcceptCommand" from the current view model.</summary>
        public object Get(string path) => Resolve(path, out _, out _);

        /// <summary>
        /// The path has to end on a property name; a path ending in an index leaves no property, so
        /// it is refused.
        /// </summary>
        public async Task Set(string path, string value)
        {
            var target = Resolve(path, out var owner, out var property);
            if (property == null || !property.CanWrite)
                throw new InvalidOperationException(path + " can't be set");
            // A value that is a path on the view model sets that object, as a spinner or list selection does.
            object selected = null;
            // For non-plain properties the value is first tried as a path; a failed lookup is
            // ignored and the text is converted instead, which Convert.ChangeType refuses for most
            // class types.
            if (!IsPlain(property.PropertyType))
            {
                try { selected = Get(value); }
                catch (Exception) { }
            }
            // Example: Set("SelectedTour", "Tours[1]") assigns row 1 when it is of the property's
            // type; Set("Count", "3") converts to the property's type.
            property.SetValue(owner, property.PropertyType.IsInstanceOfType(selected) ? selected : Convert(value, property.PropertyType));
            await SettleAsync();
        }

        /// <summary>Runs the command at the path; its argument is a path on the view model or a plain value.</summary>
        public async Task Run(string path, string argument = null)
        {
            // A wrong path throws from Get; a value that is null or not a command gives this
            // error.
            if (!(Get(path) is ICommand command))
                throw new InvalidOperationException(path + " is not a command");
            object parameter = null;
            if (argument != null)
            {
                // The T of IMvxCommand<T>, used to convert a plain argument; non-generic commands
                // get the text as a string.
                var type = command.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMvxCommand<>))?.GetGenericArguments()[0];
                // A path is tried first, so "Tours[0]" passes that row, while "42" fails as a path
                // and becomes the int 42 for an IMvxCommand<int>.
                try { parameter = Get(argument); }
                catch (Exception) { parameter = Convert(argument, type ?? typeof(string)); }
            }
            if (!command.CanExecute(parameter))
                throw new InvalidOperationException(path + " can't run now");
            // Async commands are started through ExecuteAsync; others run on the thread pool so a
            // blocking Execute does not hold the caller.
            var running = command switch
            {
                IMvxAsyncCommand async => async.ExecuteAsync(parameter),
                _ => Task.Run(() => command.Execute(parameter))
            };
            // Waits at most two seconds; a longer command keeps running and SettleAsync waits on
            // the screen instead. WhenAny does not rethrow the command's exception.
            await Task.WhenAny(running, Task.Delay(TimeSpan.FromSeconds(2)));
            await SettleAsync();
        }

        /// <summary>Sets how the next confirmations are answered, and answers a pending permission request.</summary>
        public async Task Answer(bool yes)
        {
            // The answer holds for every following confirmation until changed.
            Dialogs.ConfirmAnswer = yes;
            // Only the oldest pending request is answered per call.
            if (AndroidHost.PermissionRequests.Any())
                AndroidHost.AnswerPermissionRequest(yes);
            await SettleAsync();
        }

        /// <summary>
        /// The fix goes out as a GPS location with speed 0, bearing 0 and accuracy 5.
        /// </summary>
        public async Task Gps(double latitude, double longitude)
        {
            AndroidHost.FeedLocation(latitude, longitude);
            await SettleAsync();
        }

        public async Task Back()
        {
            // Goes to the presenter's top view, else the activity launched last.
            AndroidHost.Back();
            await SettleAsync();
        }

        /// <summary>Taps a notification, or its action with that title.</summary>
        public async Task Tap(int id, string action = null)
        {
            // Looked up by the id the app posted it under.
            if (!AndroidHost.NotificationManager.Notifications.TryGetValue(id, out var notification))
                throw new InvalidOperationException("no notification " + id);
            int? index = null;
            if (action != null)
            {
                // Title match ignores case and takes the first match; FindIndex gives -1 when none
                // matches.
                index = notification.Actions.ToList().FindIndex(a => string.Equals(a.Title, action, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                    throw new InvalidOperationException($"notification {id} has no action {action}");
            }
            // Without an action the content intent runs and an auto-cancel notification is
            // removed; a missing intent makes TapNotification return false, which is not checked
            // here.
            AndroidHost.TapNotification(id, index);
            await SettleAsync();
        }

        /// <summary>The system finishes the app's screens (bottom first, so none reappears); the process and its services keep running.</summary>
        public async Task Close()
        {
            FinishScreens();
            await SettleAsync();
        }

        private void FinishScreens()
        {
            foreach (var screen in Presenter.ViewStack)
                screen.Finish();
        }

        /// <summary>Presses the view with that Resource.Id name on the screen shown.</summary>
        public async Task Click(string id)
        {
            // ViewOnScreen throws if the id is unknown or the view is not on the current screen.
            ViewOnScreen<Android.Views.View>(id).PerformClick();
            await SettleAsync();
        }

        /// <summary>Types the text into the field with that Resource.Id name and presses the keyboard's Done.</summary>
        public async Task Type(string id, string text)
        {
            var field = ViewOnScreen<Android.Widget.TextView>(id);
            // Setting the text and then sending Done mirrors the keyboard, so handlers bound to
            // the editor action run with the new text.
            field.Text = text;
            field.OnEditorAction(Android.Views.InputMethods.ImeAction.Done);
            await SettleAsync();
        }

        private T ViewOnScreen<T>(string id) where T : Android.Views.View
        {
            // Resource.Id holds each id as a static int field named as in the layouts.
            var field = typeof(Resource.Id).GetField(id) ?? throw new InvalidOperationException("no id " + id);
            // No activity, no view with that id, and a view of another type all give the same
            // error.
            return Presenter.CurrentActivity?.FindViewById((int)field.GetValue(null)) as T
                   ?? throw new InvalidOperationException($"no {typeof(T).Name} {id} on this screen");
        }

        /// <summary>A finger draws a stroke on the signature pad of the screen.</summary>
        public async Task Draw()
        {
            // Only the first signature pad found on the screen is drawn on.
            var pad = Presenter.CurrentActivity?.FindViews<SignaturePadView>().FirstOrDefault()
                      ?? throw new InvalidOperationException("no signature pad on this screen");
            // A fixed three-point stroke in pad coordinates.
            pad.DrawStroke(new PointF(10, 40), new PointF(60, 15), new PointF(110, 45));
            await SettleAsync();
        }

        /// <summary>The camera of the screen sees a barcode of the text: a preview frame (NV21) of it goes to the camera preview.</summary>
        public async Task Scan(string text)
        {
            // Only a camera that is scanning takes the frame.
            var camera = Presenter.CurrentActivity?.FindViews<ZXingSurfaceView>().FirstOrDefault(c => c.IsScanning)
                         ?? throw new InvalidOperationException("no camera scanning on this screen");
            const int width = 640, height = 160;
            var bars = new Code128Writer().encode(text, BarcodeFormat.CODE_128, width, height);
            // NV21 is a full-size luma plane of width*height bytes followed by interleaved chroma
            // of half that size: 640*160*3/2 = 153600 bytes. The chroma stays 128, meaning no
            // colour.
            var frame = Enumerable.Repeat((byte)128, width * height * 3 / 2).ToArray();
            for (var y = 0; y < height; y++)
                for (var x = 0; x < width; x++)
                    frame[y * width + x] = bars[x, y] ? (byte)0 : (byte)255;
            // A null result means the decoder found nothing in the frame.
            if (camera.OnPreviewFrame(frame, width, height) == null)
                throw new InvalidOperationException("the camera found no barcode");
            await SettleAsync();
        }

        /// <summary>Turns the phone's Bluetooth on or off.</summary>
        public async Task Bluetooth(bool on)
        {
            CrossBluetoothLE.Current.State = on ? BluetoothState.On : BluetoothState.Off;
            await SettleAsync();
        }

        /// <summary>Puts a beacon in Bluetooth range; its address comes from its name; with hex, it advertises that as service data.</summary>
        public async Task Beacon(string name, int rssi, string serviceDataHex = null)
        {
            // The address is the first 6 bytes of the MD5 of the name's UTF-8, as 12 uppercase hex
            // digits, so the same name always gives the same device.
            using var md5 = System.Security.Cryptography.MD5.Create();
            var address = System.Convert.ToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(name)), 0, 6);
            // Without hex there are no advertisement records; FromHexString throws on odd-length
            // or non-hex text.
            var records = serviceDataHex == null ? new AdvertisementRecord[0]
                : new[] { new AdvertisementRecord(AdvertisementRecordType.ServiceData, System.Convert.FromHexString(serviceDataHex)) };
            // The device id is a GUID whose last group is the 12-digit address, the rest zeros.
            CrossBluetoothLE.Current.Adapter.AddDeviceInRange(new Device(Guid.Parse("00000000-0000-0000-0000-" + address), name, rssi, records));
            await SettleAsync();
        }

        /// <summary>Has the server push a control-tower pop-up to the signed-in user.</summary>
        public Task Hub(string text) => PostAsUser("_push", "", text);

        /// <summary>Has the control tower send the signed-in user a message on the user's running tour: the server stores it and pushes it.</summary>
        public Task Message(string priority, string text) => PostAsUser("_message", "&priority=" + Uri.EscapeDataString(priority), text);

        /// <summary>Posts the text to a control route of the server for the signed-in user.</summary>
        private async Task PostAsUser(string route, string query, string text)
        {
            // Null when no one is signed in; the user parameter is then empty.
            var user = Mvx.IoCProvider.Resolve<IAuthenticationService>().User?.Username;
            // The URL is Environment/route?user=name plus the extra query, e.g.
            // ".../test/_message?user=ann&priority=High"; EnsureSuccessStatusCode throws on a
            // non-success status.
            using var http = new HttpClient();
            (await http.PostAsync($"{Environment}/{route}?user={Uri.EscapeDataString(user ?? "")}{query}",
                new StringContent(text, Encoding.UTF8, "text/plain"))).EnsureSuccessStatusCode();
            await SettleAsync();
        }

        /// <summary>The server's state, as JSON.</summary>
        public async Task<string> ServerState()
        {
            // Only reads, so no settling is needed.
            using var http = new HttpClient();
            return await http.GetStringAsync(Environment + "/_state");
        }

        /// <summary>Waits until the screen stops changing (the app's work runs on its own tasks).</summary>
        public async Task SettleAsync(double maxSeconds = 20)
        {
            // Polls every 150 ms until three renders in a row match with no progress dialog
            // showing, about 450 ms of quiet; past maxSeconds it returns without error.
            var end = DateTime.UtcNow.AddSeconds(maxSeconds);
            string last = null;
            var stable = 0;
            while (DateTime.UtcNow < end && stable < 3)
            {
                await Task.Delay(150);
                // Renders without marking anything seen, so polling does not use up what Screen
                // will report.
                var now = Render(false);
                var busy = Dialogs.Progresses.Any(p => p.IsShowing);
                // Any change or a showing progress dialog starts the count again.
                stable = now == last && !busy ? stable + 1 : 0;
                last = now;
            }
        }

        /// <summary>The screen as text: view, view model, its properties and commands, and what was shown since the last call.</summary>
        public string Screen() => Render(true);

        private string Render(bool markSeen)
        {
            var text = new StringBuilder();
            var activity = Presenter.CurrentActivity;
            var viewModel = ViewModel;
            // A header such as "== MainView : MainViewModel", or the placeholders when either is
            // missing.
            text.AppendLine($"== {activity?.GetType().Name ?? "(no view)"} : {viewModel?.GetType().Name ?? "(no view model)"}");
            if (viewModel != null)
                RenderViewModel(text, viewModel, "  ");
            var shown = Dialogs.Shown;
            // When not marking, the loop starts at the end, so dialog lines appear only in Screen
            // output.
            for (var i = markSeen ? _dialogsSeen : shown.Count; i < shown.Count; i++)
                text.AppendLine("  dialog: " + Describe(shown[i], false));
            // View errors and permission requests are listed on every render, not only new ones.
            foreach (var error in AndroidHost.ViewErrors)
                text.AppendLine("  view error: " + error);
            foreach (var request in AndroidHost.PermissionRequests)
                text.AppendLine("  permission request: " + string.Join(", ", request.Permissions));
            // Only notifications not yet printed are listed, and they count as seen only when
            // marking.
            foreach (var notification in AndroidHost.NotificationManager.Notifications.Where(n => !_notificationsSeen.Contains(n.Value)))
            {
                var actions = notification.Value.Actions.Any() ? " [" + string.Join(", ", notification.Value.Actions.Select(a => a.Title)) + "]" : "";
                text.AppendLine($"  notification {notification.Key}: {notification.Value.ContentTitle} | {notification.Value.ContentText}{actions}");
                if (markSeen) _notificationsSeen.Add(notification.Value);
            }
            var started = AndroidHost.StartedActivities.ToList();
            // Intents started after the last seen one, skipping MvvmCross views, whose screen is
            // shown in the header instead.
            foreach (var intent in started.Skip(_activitiesSeen).Where(i => !typeof(IMvxView).IsAssignableFrom(i.ComponentType)))
                text.AppendLine($"  started: {intent.Action} {intent.Data}");
            var spoken = Xamarin.Essentials.TextToSpeech.Spoken;
            foreach (var utterance in spoken.Skip(_spokenSeen))
                text.AppendLine("  spoken: " + utterance.Text);
            if (markSeen)
            {
                // Positions are stored only after rendering, so this call still shows what it
                // marks.
                _dialogsSeen = shown.Count;
                _activitiesSeen = started.Count;
                _spokenSeen = spoken.Count;
            }
            return text.ToString();
        }

        /// <summary>Readable properties (lists with their rows, child view models nested) and then the commands.</summary>
        private static void RenderViewModel(StringBuilder text, object viewModel, string indent)
        {
            var commands = new List<string>();
            // The top level (indent of two) lists every readable property; nested view models list
            // only what they add to the shared base.
            foreach (var property in indent.Length > 2 ? Own(viewModel.GetType()) : Readable(viewModel.GetType()))
            {
                if (typeof(ICommand).IsAssignableFrom(property.PropertyType))
                {
                    commands.Add(property.Name);
                    continue;
                }
                var value = Read(property, viewModel);
                // Strings are enumerable too, so they are kept out of the row listing.
                if (value is IEnumerable list && !(value is string))
                {
                    var rows = list.Cast<object>().ToList();
                    text.AppendLine($"{indent}{property.Name}: {rows.Count} rows");
                    for (var i = 0; i < rows.Count; i++)
                        text.AppendLine($"{indent}  [{i}] {Describe(rows[i], true)}");
                }
                else if (IsPlain(property.PropertyType) || value == null)
                    text.AppendLine($"{indent}{property.Name} = {Describe(value, false)}");
                else if (value.GetType().Name.EndsWith("ViewModel") && indent.Length < 6)
                {
                    text.AppendLine($"{indent}{property.Name}: {value.GetType().Name}");
                    RenderViewModel(text, value, indent + "  ");
                }
            }
            // Printed even when the list is empty.
            text.AppendLine(indent + "commands: " + string.Join(", ", commands));
        }

        /// <summary>What a row or child view model adds to the screens' shared base.</summary>
        private static IEnumerable<PropertyInfo> Own(Type type) =>
            Readable(type).Where(p => !p.DeclaringType.Name.StartsWith("ViewModelBase") && !p.DeclaringType.Namespace.StartsWith("MvvmCross"));

        /// <summary>
        /// Public, non-indexed properties with a public getter, sorted by name so the text is
        /// stable between renders and settle comparisons work.
        /// </summary>
        private static IEnumerable<PropertyInfo> Readable(Type type) =>
            type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.GetMethod.IsPublic)
                .OrderBy(p => p.Name);

        private static object Read(PropertyInfo property, object owner)
        {
            // A throwing getter shows as e.g. "<NullReferenceException>", unwrapping the
            // reflection wrapper.
            try { return property.GetValue(owner); }
            catch (Exception e) { return "<" + (e.InnerException ?? e).GetType().Name + ">"; }
        }

        private static bool IsPlain(Type type)
        {
            // Nullable types count by their underlying type, so int? is plain.
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(Guid) || type == typeof(DateTime) || type == typeof(TimeSpan);
        }

        /// <summary>
        /// Renders a value on one line: quoted strings, plain values as text, other objects as
        /// their plain own properties.
        /// </summary>
        private static string Describe(object value, bool row)
        {
            if (value == null) return "null";
            if (value is string s) return "\"" + s + "\"";
            if (IsPlain(value.GetType())) return value.ToString();
            // In rows, null, false, "" and a boxed int 0 are skipped; a row with Name="A",
            // Count=0, Done=false prints Row {Name="A"}. Other zeros such as 0.0 still print.
            var parts = Own(value.GetType())
                .Where(p => IsPlain(p.PropertyType) && !(value is INotifyPropertyChanged && p.Name == "ShouldAlwaysRaiseInpcOnUserInterfaceThread"))
                .Select(p => (p.Name, Value: Read(p, value)))
                .Where(p => !row || !(p.Value == null || p.Value is false || "".Equals(p.Value) || p.Value is 0))
                .Select(p => p.Name + "=" + Describe(p.Value, false));
            // Rows list only commands that are set.
            var commands = row ? Own(value.GetType()).Where(p => typeof(ICommand).IsAssignableFrom(p.PropertyType) && Read(p, value) != null).Select(p => p.Name).ToList() : new List<string>();
            return value.GetType().Name + " {" + string.Join(", ", parts) + "}" + (commands.Any() ? " commands: " + string.Join(", ", commands) : "");
        }

        /// <summary>
        /// From the current view model, each dot-separated segment reads a property and then any
        /// indexes, e.g. "Tours[0]" or "Grid[1][2]". For "MyTours.Tours[0].AcceptCommand" owner
        /// ends as row 0 and property as AcceptCommand.
        /// </summary>
        private object Resolve(string path, out object owner, out PropertyInfo property)
        {
            object current = ViewModel;
            owner = null;
            property = null;
            foreach (var segment in path.Split('.'))
            {
                var name = segment;
                var indexes = new List<int>();
                var bracket = segment.IndexOf('[');
                if (bracket >= 0)
                {
                    name = segment.Substring(0, bracket);
                    // A non-numeric index throws FormatException.
                    indexes.AddRange(segment.Substring(bracket).Split(new[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse));
                }
                if (current == null)
                    throw new InvalidOperationException($"{path}: nothing before {segment}");
                owner = current;
                property = current.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance)
                           ?? throw new InvalidOperationException($"{path}: {current.GetType().Name} has no {name}");
                // Reads through the getter; a throwing getter propagates.
                current = property.GetValue(current);
                foreach (var index in indexes)
                {
                    // ElementAt throws when the index is past the end.
                    current = ((IEnumerable)current).Cast<object>().ElementAt(index);
                    // An indexed element is no property, so Set can't assign it.
                    property = null;
                }
            }
            return current;
        }

        /// <summary>
        /// Converts command arguments and property values from text.
        /// </summary>
        private static object Convert(string value, Type type)
        {
            var plain = Nullable.GetUnderlyingType(type) ?? type;
            // Checked first, so the text "null" gives null for every type, strings included.
            if (value == "null") return null;
            if (plain == typeof(string) || plain == typeof(object)) return value;
            // Enum names match without regard to case.
            if (plain.IsEnum) return Enum.Parse(plain, value, true);
            if (plain == typeof(Guid)) return Guid.Parse(value);
            // Invariant culture, so "1.5" parses with a point whatever the machine's locale.
            return System.Convert.ChangeType(value, plain, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Screens finish first so their OnDestroy runs, then Reset destroys services and refuses
        /// open requests, and last an owned server stops.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            // As the process ends, its screens go: their OnDestroy runs.
            FinishScreens();
            AndroidHost.Reset();
            if (_server != null)
            {
                await _server.StopAsync();
                await _server.DisposeAsync();
            }
        }
    }
}
