using AndroidX.AppCompat.App;
using AndroidX.DrawerLayout.Widget;

namespace Ixrono.Argus.App.Droid.Interfaces
{
    /// <summary>
    /// An activity that hosts the sliding menu: its toolbar, the drawer wrapped around its content
    /// and the toggle wiring the two; SetMenuContentView fills all three.
    /// </summary>
    public interface ISlidingMenuActivity
    {
        AndroidX.AppCompat.Widget.Toolbar Toolbar { get; set; }
        DrawerLayout DrawerLayout { get; set; }
        ActionBarDrawerToggle DrawerToggle { get; set; }
    }
}
