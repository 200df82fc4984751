/*
 * Helpers for screen measurements and the soft keyboard. DpToPx and PxToDp scale by DensityDpi
 * over 160. The screen size methods read the display metrics, convert the pixel size to dp, and
 * convert it back to pixels through DpToPx.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views.InputMethods;
using Android.Widget;

namespace Ixrono.Argus.App.Droid.Extensions
{
    public static class ContextExtensions
    {
        /// <summary>
        /// Example: at 480 dpi the factor is 3, so 16 dp gives 48 px and PxToDp(48) gives 16.
        /// Results are truncated toward zero.
        /// </summary>
        public static int DpToPx(this Context context, int dp) => (int)(dp * ((int)context.Resources?.DisplayMetrics?.DensityDpi / 160f));
        public static int PxToDp(this Context context, int px) => (int)(px / ((int)context.Resources?.DisplayMetrics?.DensityDpi / 160f));

        public static int GetScreenHeight(this Activity context)
        {
            var displayMetrics = new DisplayMetrics();
            context.WindowManager?.DefaultDisplay?.GetMetrics(displayMetrics);

            float density  = displayMetrics.Density;
            // The dp value is truncated before being converted back, so the returned height can be
            // slightly below HeightPixels.
            float dpHeight = displayMetrics.HeightPixels / density;

            return context.DpToPx((int)dpHeight);
        }
        
        public static int GetScreenWidth(this Activity context)
        {
            var displayMetrics = new DisplayMetrics();
            context.WindowManager?.DefaultDisplay?.GetMetrics(displayMetrics);

            float density  = displayMetrics.Density;
            float dpWidth = displayMetrics.WidthPixels / density;

            return context.DpToPx((int)dpWidth);
        }
        
        /// <summary>
        /// Hides the soft keyboard for the window that holds the given field.
        /// </summary>
        public static void HideKeyboard(this 
            Activity context, EditText editText)
        {
            ((InputMethodManager)context.GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(editText.WindowToken,0);
        }
    } 
}
