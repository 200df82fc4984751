/*
 * Wraps an activity's own layout in a slide-out menu screen. The content is inflated into a frame,
 * placed in a new DrawerLayout alongside the bound menu layout, and the drawer becomes the
 * activity's content view. The menu toolbar is then installed as the action bar with no title. A
 * drawer toggle is attached that shows a hamburger icon and routes its taps to the activity's
 * click listener.
 */
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.DrawerLayout.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Ixrono.Argus.App.Droid.Interfaces;

namespace Ixrono.Argus.App.Droid.Extensions
{
    public static class MenuExtensions
    {
        public static void SetMenuContentView<TContext>(this TContext context, int viewId)
            where TContext : MvxAppCompatActivity, IMvxBindingContextOwner, ISlidingMenuActivity, View.IOnClickListener
        {
            var content = new FrameLayout(context);
            context.BindingInflate(viewId, content);

            context.DrawerLayout = new DrawerLayout(context);
            // DrawerLayout expects the main content as its first child, so the content must be
            // added before the menu layout is inflated into it.
            context.DrawerLayout.AddView(content);
            context.BindingInflate(Resource.Layout.MenuView, context.DrawerLayout);

            context.SetContentView(context.DrawerLayout);
            // The toolbar is looked up only after SetContentView, because it lives in the view
            // tree just installed.
            context.Toolbar = context.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.ToolbarMenuToolbar);
            context.SetSupportActionBar(context.Toolbar);

            if (context.SupportActionBar != null)
            {
                context.SupportActionBar.Title = "";
                context.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                context.SupportActionBar.SetDisplayShowTitleEnabled(false);
                context.SupportActionBar.Elevation = 0;
            }

            context.DrawerToggle = new ActionBarDrawerToggle(context, context.DrawerLayout, context.Toolbar, -1, -1);

            context.DrawerToggle.SetHomeAsUpIndicator(Resource.Drawable.ic_hamburger);
            // With the drawer indicator off, the toggle shows the hamburger as a plain navigation
            // icon. Its taps then go to ToolbarNavigationClickListener, which is the activity's
            // OnClick.
            context.DrawerToggle.DrawerIndicatorEnabled = false;
            context.DrawerToggle.ToolbarNavigationClickListener = context;
        }
    } 
}
