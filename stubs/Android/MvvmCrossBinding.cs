// Stands in for MvvmCross's binding layer, its Android views (recycler, fragments) and its Location and
// Visibility plugins, which can't be had here without the Android host. The views' own binding sets bind
// properties (the layouts' bindings don't run, as no layout is inflated); the target binding registry keeps
// the factories and builds bindings from them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Android;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Util;
using Android.Views;
using AndroidX.Fragment.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Plugin;
using MvvmCross.Plugin.Location;
using MvvmCross.UI;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Binding
{
    /// <summary>
    /// Only OneWay is defined in this stub; MvvmCross's MvxBindingMode also has Default, TwoWay,
    /// OneTime and OneWayToSource.
    /// </summary>
    public enum MvxBindingMode { OneWay }
}

namespace MvvmCross.Binding.Extensions
{
    public static class MvxEnumerableExtensions
    {
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }
        void DelayBind(Action action);
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    /// <summary>Holds the data context; delayed bindings run once one is set (at once if it is).</summary>
    public class MvxBindingContext : IMvxBindingContext
    {
        private readonly List<Action> _delayed = new List<Action>();
        private object _dataContext;

        public MvxBindingContext(object dataContext = null) => _dataContext = dataContext;

        public object DataContext
        {
            get => _dataContext;
            set
            {
                _dataContext = value;
                if (value == null)
                    return;
                var delayed = _delayed.ToList();
                _delayed.Clear();
                delayed.ForEach(action => action());
            }
        }

        public void DelayBind(Action action)
        {
            if (_dataContext != null)
                action();
            else
                _delayed.Add(action);
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TTarget, TSource> CreateBindingSet<TTarget, TSource>(this TTarget target)
            where TTarget : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescriptionSet<TTarget, TSource>(target);

        public static void DelayBind(this IMvxBindingContextOwner owner, Action action) => owner.BindingContext.DelayBind(action);
    }

    /// <summary>The bindings of a view, made on Apply against the owner's data context (once it has one).</summary>
    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> : IDisposable
        where TOwningTarget : class, IMvxBindingContextOwner
    {
        private readonly TOwningTarget _owner;
        private readonly List<MvxFluentBindingDescription> _descriptions = new List<MvxFluentBindingDescription>();

        public MvxFluentBindingDescriptionSet(TOwningTarget owner) => _owner = owner;

        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget childTarget)
        {
            var description = new MvxFluentBindingDescription<TChildTarget, TSource>(childTarget);
            _descriptions.Add(description);
            return description;
        }

        public void Apply()
        {
            var descriptions = _descriptions.ToList();
            _descriptions.Clear();
            _owner.DelayBind(() => descriptions.ForEach(d => d.Bind(_owner.BindingContext.DataContext)));
        }

        public void Dispose() => Apply();
    }

    /// <summary>
    /// One binding: the target property named by For gets the source property named by To, now and on each change;
    /// an EditText's Text hands what is typed back to the source (two-way, as MvvmCross binds it). Bindings without
    /// a property on either side (the default target property, BindClick and the like) are not made here.
    /// </summary>
    public abstract class MvxFluentBindingDescription
    {
        protected object Target;
        protected LambdaExpression TargetPath;
        protected LambdaExpression SourcePath;

        internal void Bind(object source)
        {
            var targetProperty = Property(TargetPath);
            var sourceProperty = Property(SourcePath);
            if (targetProperty == null || sourceProperty == null)
                return;
            var updating = false;
            void Update()
            {
                updating = true;
                targetProperty.SetValue(Target, sourceProperty.GetValue(source));
                updating = false;
            }
            Update();
            if (source is INotifyPropertyChanged notifying)
                notifying.PropertyChanged += (sender, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == sourceProperty.Name)
                        Update();
                };
            if (Target is Android.Widget.EditText editText && targetProperty.Name == nameof(editText.Text))
                editText.TextChanged += (sender, e) =>
                {
                    if (!updating)
                        sourceProperty.SetValue(source, editText.Text);
                };
        }

        private static PropertyInfo Property(LambdaExpression path)
        {
            var body = path?.Body is UnaryExpression conversion ? conversion.Operand : path?.Body;
            return (body as MemberExpression)?.Member as PropertyInfo;
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> : MvxFluentBindingDescription
    {
        public MvxFluentBindingDescription(TTarget target) => Target = target;

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetPropertyPath)
        {
            TargetPath = targetPropertyPath;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourcePropertyPath)
        {
            SourcePath = sourcePropertyPath;
            return this;
        }
    }
}

namespace MvvmCross.Binding.Bindings.Target
{
    public interface IMvxTargetBinding : IDisposable
    {
        void SetValue(object value);
    }

    /// <summary>A binding to one target object: sets its value.</summary>
    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target) => Target = target;

        public object Target { get; private set; }
        public abstract Type TargetType { get; }
        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public abstract void SetValue(object value);

        public void Dispose()
        {
            Dispose(true);
            Target = null;
        }

        protected virtual void Dispose(bool isDisposing) { }
    }

    /// <summary>Sets the (converted) value on the target, unless the target is gone.</summary>
    public abstract class MvxConvertingTargetBinding : MvxTargetBinding
    {
        protected MvxConvertingTargetBinding(object target) : base(target) { }

        /// <summary>
        /// The value reaches SetValueImpl just as it was given; MvvmCross's
        /// MvxConvertingTargetBinding first makes it safe for TargetType and only then sets it on
        /// the target.
        /// </summary>
        public override void SetValue(object value)
        {
            var target = Target;
            if (target == null || ShouldSkipSetValueForViewSpecificReasons(target, value))
                return;
            SetValueImpl(target, value);
        }

        protected virtual bool ShouldSkipSetValueForViewSpecificReasons(object target, object value) => false;

        protected abstract void SetValueImpl(object target, object value);
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public class MvxTypeAndNamePair
    {
        public MvxTypeAndNamePair(Type type, string name)
        {
            Type = type;
            Name = name;
        }

        public Type Type { get; }
        public string Name { get; }
    }

    public interface IMvxPluginTargetBindingFactory
    {
        IEnumerable<MvxTypeAndNamePair> SupportedTypes { get; }
        IMvxTargetBinding CreateBinding(object target, string targetName);
    }

    public interface IMvxTargetBindingFactoryRegistry
    {
        void RegisterFactory(IMvxPluginTargetBindingFactory factory);
        IMvxTargetBinding CreateBinding(object target, string targetName);
    }

    /// <summary>A factory for the bindings named targetName on TTarget (and its subclasses).</summary>
    public class MvxCustomBindingFactory<TTarget> : IMvxPluginTargetBindingFactory where TTarget : class
    {
        private readonly string _targetName;
        private readonly Func<TTarget, IMvxTargetBinding> _targetBindingCreator;

        public MvxCustomBindingFactory(string targetName, Func<TTarget, IMvxTargetBinding> targetBindingCreator)
        {
            _targetName = targetName;
            _targetBindingCreator = targetBindingCreator;
        }

        public IEnumerable<MvxTypeAndNamePair> SupportedTypes => new[] { new MvxTypeAndNamePair(typeof(TTarget), _targetName) };

        public IMvxTargetBinding CreateBinding(object target, string targetName) => target is TTarget typed ? _targetBindingCreator(typed) : null;
    }

    /// <summary>
    /// Keeps the registered factories by (type, name); a binding for a target comes from the factory registered
    /// for the target's own type or its nearest base type.
    /// </summary>
    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        private readonly Dictionary<(Type, string), IMvxPluginTargetBindingFactory> _factories = new Dictionary<(Type, string), IMvxPluginTargetBindingFactory>();

        public void RegisterFactory(IMvxPluginTargetBindingFactory factory)
        {
            foreach (var supported in factory.SupportedTypes)
                _factories[(supported.Type, supported.Name)] = factory;
        }

        /// <summary>
        /// A target with no factory registered for its own type or a base type gives null in this
        /// stub; MvvmCross's registry then falls back to a reflection binding on a public property
        /// of that name.
        /// </summary>
        public IMvxTargetBinding CreateBinding(object target, string targetName)
        {
            for (var type = target?.GetType(); type != null; type = type.BaseType)
            {
                if (_factories.TryGetValue((type, targetName), out var factory))
                    return factory.CreateBinding(target, targetName);
            }
            return null;
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding
{
    public static class MvxAndroidPropertyBindingExtensions
    {
        public static string BindClick(this View view) => "Click";
    }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public interface IMvxLayoutInflaterHolder
    {
        LayoutInflater LayoutInflater { get; }
    }

    public class MvxSimpleLayoutInflaterHolder : IMvxLayoutInflaterHolder
    {
        private readonly Context _context;

        public MvxSimpleLayoutInflaterHolder(Context context) => _context = context;

        public LayoutInflater LayoutInflater => LayoutInflater.From(_context);
    }

    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }
        View BindingInflate(int resourceId, ViewGroup viewGroup);
    }

    /// <summary>A binding context with its context and inflater; inflating hands back a plain layout.</summary>
    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        public MvxAndroidBindingContext(Context droidContext, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null) : base(source)
        {
            Context = droidContext;
            LayoutInflaterHolder = layoutInflaterHolder;
        }

        public Context Context { get; }
        public IMvxLayoutInflaterHolder LayoutInflaterHolder { get; set; }

        public View BindingInflate(int resourceId, ViewGroup viewGroup)
            => (LayoutInflaterHolder?.LayoutInflater ?? LayoutInflater.From(Context)).Inflate(resourceId, viewGroup);
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
            => ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup);
    }
}

namespace MvvmCross.Platforms.Android.Binding.Views
{
    /// <summary>
    /// This stub has only a constructor. MvvmCross's MvxListView also has an adapter, ItemsSource,
    /// item template and item click.
    /// </summary>
    public class MvxListView : ViewGroup
    {
        public MvxListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    public interface IMvxRecyclerAdapter
    {
    }

    /// <summary>Items and their template; view holders get a plain inflated item view with a binding context of their own.</summary>
    public class MvxRecyclerAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter, IMvxRecyclerAdapter
    {
        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext) => BindingContext = bindingContext;

        public IMvxAndroidBindingContext BindingContext { get; }
        /// <summary>
        /// A plain property in this stub. In MvvmCross, setting ItemsSource makes the adapter
        /// refresh and follow the collection's change notifications.
        /// </summary>
        public IEnumerable ItemsSource { get; set; }
        public int ItemTemplateId { get; set; }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemBindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);
            return new MvxRecyclerViewHolder(InflateViewForHolder(parent, viewType, itemBindingContext), itemBindingContext);
        }

        protected virtual View InflateViewForHolder(ViewGroup parent, int viewType, IMvxAndroidBindingContext bindingContext)
            => bindingContext.BindingInflate(ItemTemplateId, null);
    }

    public class MvxRecyclerView : AndroidX.RecyclerView.Widget.RecyclerView
    {
        public MvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// This property hides the base one and only stores the value, so the RecyclerView itself
        /// gets no adapter in this stub; MvvmCross's property hands the adapter to the
        /// RecyclerView.
        /// </summary>
        public new IMvxRecyclerAdapter Adapter { get; set; }
    }

    public class MvxRecyclerViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder, IMvxBindingContextOwner
    {
        public MvxRecyclerViewHolder(View itemView, IMvxAndroidBindingContext context) : base(itemView) => BindingContext = context;

        public IMvxBindingContext BindingContext { get; set; }
    }
}

namespace MvvmCross.Droid.Support.V4
{
    /// <summary>A fragment that is an MvvmCross view; its binding context is made when its view is created.</summary>
    public class MvxFragment : Fragment, IMvxView, IMvxBindingContextOwner
    {
        private IMvxViewModel _viewModel;

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext?.DataContext ?? _viewModel;
            set
            {
                if (value is IMvxViewModel viewModel)
                    _viewModel = viewModel;
                if (BindingContext != null)
                    BindingContext.DataContext = value;
            }
        }

        public IMvxViewModel ViewModel
        {
            get => _viewModel;
            set => DataContext = value;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            BindingContext = BindingContext ?? new MvxAndroidBindingContext(inflater?.Context ?? AndroidHost.Application, new MvxSimpleLayoutInflaterHolder(inflater?.Context ?? AndroidHost.Application), _viewModel);
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }

    public abstract class MvxFragment<TViewModel> : MvxFragment where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}

namespace MvvmCross.UI
{
    public enum MvxVisibility { Visible, Collapsed, Hidden }
}

namespace MvvmCross.Plugin.Visibility
{
    /// <summary>Converts to an MvxVisibility and hands it on as Android's ViewStates (Visible, Gone, Invisible).</summary>
    public abstract class MvxBaseVisibilityValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (Convert(value, parameter, culture))
            {
                case MvxVisibility.Visible: return ViewStates.Visible;
                case MvxVisibility.Hidden: return ViewStates.Invisible;
                default: return ViewStates.Gone;
            }
        }

        protected abstract MvxVisibility Convert(object value, object parameter, CultureInfo culture);
    }

    public abstract class MvxBaseVisibilityValueConverter<T> : MvxBaseVisibilityValueConverter
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
            => Convert(value is T typed ? typed : default(T), parameter, culture);

        protected abstract MvxVisibility Convert(T value, object parameter, CultureInfo culture);
    }

    /// <summary>Visible for a true-ish value: true, a non-zero number, a non-empty string, any other object.</summary>
    public class MvxVisibilityValueConverter : MvxBaseVisibilityValueConverter
    {
        protected override MvxVisibility Convert(object value, object parameter, CultureInfo culture)
        {
            bool visible;
            switch (value)
            {
                case null: visible = false; break;
                case bool b: visible = b; break;
                case string s: visible = s.Length > 0; break;
                case IConvertible number when !(value is char) && !(value is DateTime): visible = number.ToDouble(CultureInfo.InvariantCulture) != 0; break;
                default: visible = true; break;
            }
            return visible ? MvxVisibility.Visible : MvxVisibility.Collapsed;
        }
    }
}

namespace MvvmCross.Plugin.Location
{
    public enum MvxLocationAccuracy { Fine, Coarse }

    /// <summary>
    /// Only Foreground is defined in this stub; MvvmCross also has Background.
    /// </summary>
    public enum MvxLocationTrackingMode { Foreground }

    /// <summary>
    /// Only ServiceUnavailable is defined in this stub; MvvmCross also has PermissionDenied,
    /// PositionUnavailable and Timeout.
    /// </summary>
    public enum MvxLocationErrorCode { ServiceUnavailable }

    public class MvxCoordinates
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Accuracy { get; set; }
        public double? Heading { get; set; }
        public double? Speed { get; set; }
    }

    public class MvxGeoLocation
    {
        public MvxCoordinates Coordinates { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    public class MvxLocationError
    {
        public MvxLocationError(MvxLocationErrorCode code) => Code = code;

        public MvxLocationErrorCode Code { get; set; }
    }

    public class MvxLocationOptions
    {
        public MvxLocationAccuracy Accuracy { get; set; }
        public TimeSpan TimeBetweenUpdates { get; set; }
        public int MovementThresholdInM { get; set; }
        public MvxLocationTrackingMode TrackingMode { get; set; }
    }

    public interface IMvxLocationWatcher
    {
        void Start(MvxLocationOptions options, Action<MvxGeoLocation> success, Action<MvxLocationError> error);
        void Stop();
        bool Started { get; }
        MvxGeoLocation CurrentLocation { get; }
        MvxGeoLocation LastSeenLocation { get; }
    }

    /// <summary>
    /// Watches the device's location service: while started, each fix of the chosen provider (GPS for Fine,
    /// else network) becomes the current location and goes to the success callback; a disabled provider is a
    /// ServiceUnavailable error at start.
    /// </summary>
    public class MvxAndroidLocationWatcher : Java.Lang.Object, IMvxLocationWatcher, ILocationListener
    {
        private Action<MvxGeoLocation> _success;
        private Action<MvxLocationError> _error;

        public bool Started { get; private set; }
        public MvxGeoLocation CurrentLocation { get; private set; }
        public MvxGeoLocation LastSeenLocation { get; private set; }

        public void Start(MvxLocationOptions options, Action<MvxGeoLocation> success, Action<MvxLocationError> error)
        {
            // This stub throws InvalidOperationException on a second start, where MvvmCross throws
            // its own MvxException.
            if (Started)
                throw new InvalidOperationException("The location watcher is already started");
            var manager = AndroidHost.LocationManager;
            var provider = options?.Accuracy == MvxLocationAccuracy.Coarse ? LocationManager.NetworkProvider : LocationManager.GpsProvider;
            if (!manager.IsProviderEnabled(provider))
            {
                error?.Invoke(new MvxLocationError(MvxLocationErrorCode.ServiceUnavailable));
                return;
            }
            _success = success;
            _error = error;
            Started = true;
            manager.RequestLocationUpdates(provider, (long)(options?.TimeBetweenUpdates.TotalMilliseconds ?? 0), options?.MovementThresholdInM ?? 0, this);
        }

        public void Stop()
        {
            AndroidHost.LocationManager.RemoveUpdates(this);
            Started = false;
            CurrentLocation = null;
        }

        public void OnLocationChanged(global::Android.Locations.Location location)
        {
            // Accuracy, Heading and Speed are copied even when the fix lacks them. MvvmCross's
            // Android watcher sets each one only when HasAccuracy, HasBearing or HasSpeed says the
            // fix carries it, and it also fills in altitude.
            var geoLocation = new MvxGeoLocation
            {
                Coordinates = new MvxCoordinates
                {
                    Latitude = location.Latitude,
                    Longitude = location.Longitude,
                    Accuracy = location.Accuracy,
                    Heading = location.Bearing,
                    Speed = location.Speed
                },
                Timestamp = DateTimeOffset.FromUnixTimeMilliseconds(location.Time)
            };
            CurrentLocation = LastSeenLocation = geoLocation;
            _success?.Invoke(geoLocation);
        }

        public void OnProviderDisabled(string provider) => _error?.Invoke(new MvxLocationError(MvxLocationErrorCode.ServiceUnavailable));
        public void OnProviderEnabled(string provider) { }
        public void OnStatusChanged(string provider, Availability status, Bundle extras) { }
    }

    /// <summary>The Location plugin's Android part: registers the location watcher.</summary>
    [MvxPlugin]
    public class Plugin : IMvxPlugin
    {
        public void Load() => Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IMvxLocationWatcher, MvxAndroidLocationWatcher>();
    }
}
