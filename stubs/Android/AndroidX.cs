// Stands in for AndroidX and Google Material on the Android host, which can't be had here: plain members that
// keep what the app reads back; permission checks and requests go to Android.AndroidHost.
using System;
using System.Collections.Generic;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Java.Lang;

namespace AndroidX.Core.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static Permission CheckSelfPermission(Context context, string permission)
            => AndroidHost.GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;

        public static int GetColor(Context context, int id) => Android.Content.Res.Resources.ColorOf(id);
    }
}

namespace AndroidX.Core.App
{
    public class ActivityCompat : AndroidX.Core.Content.ContextCompat
    {
        /// <summary>Asks the user: the request waits in AndroidHost.PermissionRequests for the host's answer.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
            => AndroidHost.PermissionRequests.Add(new PermissionRequest(activity, permissions, requestCode));
    }

    public class ComponentActivity : Activity
    {
        public ComponentActivity() { }
    }

    public class NotificationCompat : Java.Lang.Object
    {
        public class Action : Java.Lang.Object
        {
            public Action(int icon, string title, PendingIntent intent)
            {
                Title = title;
                ActionIntent = intent;
            }

            public string Title { get; }
            public PendingIntent ActionIntent { get; }
        }

        /// <summary>Collects what the notification is to show and builds it.</summary>
        public class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context, string channelId) { }

            public Builder AddAction(Action action) { _notification.Actions.Add(action); return this; }
            public Builder SetAutoCancel(bool autoCancel) { _notification.AutoCancel = autoCancel; return this; }
            public Builder SetCategory(string category) => this;
            public Builder SetChannelId(string channelId) => this;
            public Builder SetContentIntent(PendingIntent intent) { _notification.ContentIntent = intent; return this; }
            public Builder SetContentText(string text) { _notification.ContentText = text; return this; }
            public Builder SetContentTitle(string title) { _notification.ContentTitle = title; return this; }
            public Builder SetLargeIcon(Bitmap icon) => this;
            public Builder SetOngoing(bool ongoing) => this;
            public Builder SetPriority(int priority) => this;
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetSound(Android.Net.Uri sound) => this;

            public Notification Build()
            {
                var built = new Notification
                {
                    ContentTitle = _notification.ContentTitle, ContentText = _notification.ContentText,
                    ContentIntent = _notification.ContentIntent, AutoCancel = _notification.AutoCancel
                };
                foreach (var action in _notification.Actions)
                    built.Actions.Add(action);
                return built;
            }
        }
    }
}

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
    }

    public abstract class FragmentManager : Java.Lang.Object
    {
    }

    internal sealed class HostFragmentManager : FragmentManager
    {
    }

    public class FragmentActivity : AndroidX.Core.App.ComponentActivity
    {
        public FragmentActivity() { }

        public FragmentManager SupportFragmentManager { get; } = new HostFragmentManager();
    }

    /// <summary>Hands out a fragment per page from GetItem.</summary>
    public abstract class FragmentStatePagerAdapter : PagerAdapter
    {
        protected FragmentStatePagerAdapter(FragmentManager fm) { }

        protected FragmentStatePagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract Fragment GetItem(int position);
    }
}

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        protected PagerAdapter() { }

        protected PagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract int Count { get; }

        public virtual void FinishUpdate(ViewGroup container) { }

        public virtual ICharSequence GetPageTitleFormatted(int position) => null;
    }

    /// <summary>Pages of an adapter; moving to another page raises PageSelected.</summary>
    public class ViewPager : ViewGroup
    {
        private int _currentItem;

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) => Position = position;

            public int Position { get; }
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public PagerAdapter Adapter { get; set; }

        public int CurrentItem
        {
            get => _currentItem;
            set => SetCurrentItem(value, false);
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (Adapter == null || Adapter.Count == 0)
                return;
            item = System.Math.Max(0, System.Math.Min(item, Adapter.Count - 1));
            if (item == _currentItem)
                return;
            _currentItem = item;
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public abstract class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }
        public float Elevation { get; set; }

        public abstract void SetDisplayHomeAsUpEnabled(bool showHomeAsUp);
        public abstract void SetDisplayShowTitleEnabled(bool showTitle);
    }

    internal sealed class ToolbarActionBar : ActionBar
    {
        public override void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public override void SetDisplayShowTitleEnabled(bool showTitle) { }
    }

    public class ActionBarDrawerToggle : Java.Lang.Object
    {
        public ActionBarDrawerToggle(Activity activity, AndroidX.DrawerLayout.Widget.DrawerLayout drawerLayout, AndroidX.AppCompat.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
        }

        public bool DrawerIndicatorEnabled { get; set; } = true;
        public View.IOnClickListener ToolbarNavigationClickListener { get; set; }

        public void SetHomeAsUpIndicator(int resId) { }
    }

    public class AppCompatActivity : FragmentActivity
    {
        public AppCompatActivity() { }

        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => SupportActionBar = toolbar == null ? null : new ToolbarActionBar();
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context) { }

        public AppCompatEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public AppCompatEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        protected AppCompatEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace AndroidX.DrawerLayout.Widget
{
    /// <summary>Keeps which drawers (by gravity) are open.</summary>
    public class DrawerLayout : ViewGroup
    {
        private readonly HashSet<int> _open = new HashSet<int>();

        public DrawerLayout(Context context) : base(context) { }

        /// <summary>
        /// Any gravity is recorded, as the exact number passed, even when the layout has no drawer;
        /// Android throws IllegalArgumentException when no drawer has that gravity.
        /// </summary>
        public void OpenDrawer(int gravity) => _open.Add(gravity);
        public void CloseDrawer(int gravity) => _open.Remove(gravity);
        public bool IsDrawerOpen(int drawerGravity) => _open.Contains(drawerGravity);
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SmoothScrollToPosition(int position) { }

        public abstract class Adapter : Java.Lang.Object
        {
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView) { }
        }
    }
}

namespace Google.Android.Material.Tabs
{
    /// <summary>Tabs for a view pager: one per page, made when the pager is attached.</summary>
    public class TabLayout : FrameLayout
    {
        private readonly List<Tab> _tabs = new List<Tab>();

        public TabLayout(global::Android.Content.Context context, IAttributeSet attrs) : base(context, attrs) { }

        public class Tab : Java.Lang.Object
        {
            /// <summary>
            /// The view is dropped here; Android keeps it as the tab's custom view.
            /// </summary>
            public Tab SetCustomView(View view) => this;
        }

        public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;

        public void SetupWithViewPager(ViewPager viewPager)
        {
            _tabs.Clear();
            // The tab count is taken once; Android also watches the adapter, so its tabs follow
            // later changes in the page count, and it takes tab text from the page titles.
            for (var i = 0; i < (viewPager?.Adapter?.Count ?? 0); i++)
                _tabs.Add(new Tab());
        }
    }
}

namespace Google.Android.Material.Card
{
    public class MaterialCardView : FrameLayout
    {
        public MaterialCardView(global::Android.Content.Context context) : base(context) { }
    }
}
