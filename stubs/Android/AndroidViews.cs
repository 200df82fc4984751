// Stands in for the Android host's view toolkit (Android.Views, Android.Widget, Android.Webkit), which can't be
// had here: views keep what the app reads back; nothing is drawn, measured or inflated.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views.InputMethods;
using Java.Lang;

namespace Android.Views
{
    /// <summary>
    /// The views an activity or view hands out by id. Nothing is inflated, so a view asked for by id is the one
    /// added with that id, else one made on first request (with the asking context) and kept for that id: of the
    /// requested type, or asked for without a type, of the class a layout inflated here declares for that id. An
    /// abstract type or one without a (Context[, IAttributeSet]) constructor gives null.
    /// </summary>
    internal sealed class ViewStore
    {
        private readonly Dictionary<int, View> _made = new Dictionary<int, View>();
        private readonly Dictionary<int, Type> _declared = new Dictionary<int, Type>();

        /// <summary>A layout is inflated here: the views it declares by id become views of this store.</summary>
        public void Declare(int layoutId)
        {
            foreach (var view in AndroidHost.LayoutViews(layoutId))
                _declared[view.Key] = view.Value;
        }

        public View Find(Context context, View root, int id)
            => Found(root, id) ?? (_declared.TryGetValue(id, out var type) ? Keep(Make(type, context), id) : null);

        public T Find<T>(Context context, View root, int id) where T : View
            => Found(root, id) as T ?? (T)Keep(Make(typeof(T), context) as T, id);

        private View Found(View root, int id)
            => (root == null ? null : Descendants(root).FirstOrDefault(v => v.Id == id)) ?? (_made.TryGetValue(id, out var view) ? view : null);

        private View Keep(View made, int id)
        {
            if (made != null)
            {
                made.Id = id;
                _made[id] = made;
            }
            return made;
        }

        /// <summary>The root and the views handed out, with every view inside them.</summary>
        public IEnumerable<View> All(View root) => new[] { root }.Concat(_made.Values.ToList()).Where(v => v != null).SelectMany(Descendants).Distinct();

        private static IEnumerable<View> Descendants(View view) => new[] { view }.Concat((view as ViewGroup)?.Children.ToList().SelectMany(Descendants) ?? Enumerable.Empty<View>());

        private static View Make(Type type, Context context)
        {
            if (type == null || type.IsAbstract)
                return null;
            var withAttributes = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (withAttributes != null)
                return (View)Invoke(withAttributes, context, null);
            var plain = type.GetConstructor(new[] { typeof(Context) });
            return plain != null ? (View)Invoke(plain, context) : null;
        }

        private static object Invoke(ConstructorInfo constructor, params object[] args)
        {
            try
            {
                return constructor.Invoke(args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }

        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public enum FocusSearchDirection { Down = 130 }

    [Flags]
    public enum GravityFlags { Bottom = 80, Start = 8388611 }

    [Flags]
    public enum SoftInput { AdjustResize = 16 }

    public enum ViewFocusability { NotFocusable = 0, Focusable = 1, FocusableAuto = 16 }

    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    [Flags]
    public enum WindowManagerFlags { KeepScreenOn = 128 }

    public enum MotionEventActions { Up = 1 }

    public class KeyEvent : Java.Lang.Object
    {
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; private set; }
        public float RawX { get; private set; }
        public float RawY { get; private set; }
    }

    public class Display : Java.Lang.Object
    {
        public void GetMetrics(DisplayMetrics outMetrics) => outMetrics.SetTo(AndroidHost.DisplayMetrics);
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    internal sealed class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public static readonly WindowManagerImpl Instance = new WindowManagerImpl();

        public Display DefaultDisplay { get; } = new Display();
    }

    public class Window : Java.Lang.Object
    {
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        /// <summary>
        /// The flags are dropped here, so Attributes never shows them; Android's AddFlags sets them
        /// on the window's layout parameters.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags) { }
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }

        public GravityFlags Gravity { get; set; }
    }

    /// <summary>
    /// Hands back a plain layout for a layout resource (the root given, else a new one): its views come from
    /// FindViewById, on it and on the inflating activity.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        private LayoutInflater(Context context) => Context = context;

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root)
        {
            var view = root ?? new Widget.FrameLayout(Context);
            view.Views.Declare(resource);
            (Context as Android.App.Activity)?.Views.Declare(resource);
            return view;
        }
    }

    /// <summary>A view: keeps its state, raises Click when the host performs it.</summary>
    public class View : Java.Lang.Object
    {
        internal readonly ViewStore Views = new ViewStore();

        public View(Context context) => Context = context;

        public View(Context context, IAttributeSet attrs) : this(context) { }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public class TouchEventArgs : EventArgs
        {
            public MotionEvent Event { get; }
        }

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;

        public Context Context { get; }
        public int Id { get; set; }
        public ViewGroup Parent { get; internal set; }
        public float Alpha { get; set; } = 1f;
        public bool Clickable { get; set; }
        public bool Enabled { get; set; } = true;
        public bool IsFocused { get; private set; }
        public ViewFocusability Focusable { get; private set; } = ViewFocusability.FocusableAuto;
        public ViewStates Visibility { get; set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        /// <summary>A view has a window token only while attached to a window, which nothing is here.</summary>
        public IBinder WindowToken => null;

        public void GetLocationOnScreen(int[] location)
        {
            location[0] = Left;
            location[1] = Top;
        }

        /// <summary>The user taps the view: Click handlers run.</summary>
        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            // Enabled is not checked here, so a disabled clickable view still runs its Click
            // handlers; Android consumes the touch of a disabled clickable view without clicking
            // it.
            if (Clickable && e.Action == MotionEventActions.Up)
                PerformClick();
            return Clickable;
        }

        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);

        public View FindViewById(int id) => Views.Find(Context, this, id);
        public T FindViewById<T>(int id) where T : View => Views.Find<T>(Context, this, id);

        public bool RequestFocus()
        {
            // Only Focusable and Enabled decide here, and other views keep IsFocused; Android also
            // refuses a view that is not visible and moves focus away from the view that had it,
            // so one view in a window is focused.
            IsFocused = Focusable != ViewFocusability.NotFocusable && Enabled;
            return IsFocused;
        }

        public void ClearFocus() => IsFocused = false;

        /// <summary>No layout order exists here, so there is no next view to move focus to.</summary>
        public View FocusSearch(FocusSearchDirection direction) => null;

        public void SetBackgroundResource(int resid) { }
        public void SetFocusable(ViewFocusability focusable) => Focusable = focusable;
    }

    /// <summary>Applies each property at once (nothing animates here).</summary>
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View _view;

        internal ViewPropertyAnimator(View view) => _view = view;

        public ViewPropertyAnimator SetDuration(long duration) => this;
        public ViewPropertyAnimator Alpha(float value) { _view.Alpha = value; return this; }
        /// <summary>
        /// TranslationY is dropped here and SetDuration changes nothing, so only Alpha reaches the
        /// view, at once; Android animates both over the duration.
        /// </summary>
        public ViewPropertyAnimator TranslationY(float value) => this;
    }

    public abstract class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IReadOnlyList<View> Children => _children;

        public void AddView(View child) => AddView(child, -1);

        public void AddView(View child, int index)
        {
            // Android throws Java.Lang.IllegalStateException here, not InvalidOperationException,
            // so a catch written for one does not catch the other.
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent.");
            // An index past the end appends here, as -1 does (index 5 with 2 children inserts at
            // 2); Android throws IndexOutOfBoundsException for an index greater than the child
            // count.
            _children.Insert(index < 0 || index > _children.Count ? _children.Count : index, child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (_children.Remove(view))
                view.Parent = null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int TopMargin { get; set; }
            public int BottomMargin { get; set; }
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum HideSoftInputFlags { NotAlways = 2 }

    public enum ImeAction { Go = 2, Send = 4, Done = 6 }

    /// <summary>The soft keyboard; it hides only for a window token, which no view here has.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        internal static readonly InputMethodManager Instance = new InputMethodManager();

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public enum LayoutRules { CenterInParent = 13 }

    /// <summary>A text view: setting Text runs OnTextChanged and then the TextChanged handlers, as Android does.</summary>
    public class TextView : View
    {
        private string _text = "";
        private Drawable[] _compoundDrawables = new Drawable[4];

        public TextView(Context context) : base(context) { }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public interface IOnEditorActionListener
        {
            bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e);
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent @event) => ActionId = actionId;

            public ImeAction ActionId { get; }
        }

        private IOnEditorActionListener _editorActionListener;

        public event EventHandler<EditorActionEventArgs> EditorAction;
        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text
        {
            get => _text;
            set
            {
                var before = _text;
                _text = value ?? "";
                OnTextChanged(new Java.Lang.String(_text), 0, before.Length, _text.Length);
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }

        public string Hint { get; set; }
        public PaintFlags PaintFlags { get; set; }
        public int CompoundPaddingLeft { get; set; }
        public int CompoundPaddingRight { get; set; }

        protected virtual void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter) { }

        public Drawable[] GetCompoundDrawables() => (Drawable[])_compoundDrawables.Clone();

        public void SetCompoundDrawablesRelativeWithIntrinsicBounds(Drawable start, Drawable top, Drawable end, Drawable bottom)
            => _compoundDrawables = new[] { start, top, end, bottom };

        /// <summary>The keyboard's action key (Done, Go, Send) is pressed: the listener set gets it, else the EditorAction handlers.</summary>
        public void OnEditorAction(ImeAction actionCode)
        {
            if (_editorActionListener != null)
                _editorActionListener.OnEditorAction(this, actionCode, null);
            else
                EditorAction?.Invoke(this, new EditorActionEventArgs(false, actionCode, null));
        }

        public void SetOnEditorActionListener(IOnEditorActionListener l) => _editorActionListener = l;
        public void SetTextColor(Color color) { }
        public void SetTextSize(ComplexUnitType unit, float size) { }
        public void SetTypeface(Typeface tf, TypefaceStyle style) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Any index is accepted and ignored here; Android moves the cursor and throws
        /// IndexOutOfBoundsException for an index outside the text.
        /// </summary>
        public void SetSelection(int index) { }
    }

    public class Button : TextView
    {
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetImageDrawable(Drawable drawable) { }
        public void SetImageResource(int resId) { }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }

        protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int w, int h) : base(w, h) { }

            public void AddRule(LayoutRules verb) { }
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Android.Webkit
{
    public class WebView : Android.Widget.AbsoluteLayout
    {
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Url { get; private set; }

        public void LoadUrl(string url) => Url = url;
    }
}
