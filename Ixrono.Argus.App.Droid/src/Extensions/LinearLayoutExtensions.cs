/*
 * Starts a property animation that moves the layout to the given vertical translation and fades it
 * to the given alpha over duration milliseconds.
 */
using Android.Views;
using Android.Widget;

namespace Ixrono.Argus.App.Droid.Extensions
{
    public static class LinearLayoutExtensions
    {
        public static void Animate(this LinearLayout layout, int duration, float translationY, float alpha)
        {
            layout.Animate()
                .SetDuration(duration)
                .TranslationY(translationY)
                .Alpha(alpha);
        }
    } 
}
