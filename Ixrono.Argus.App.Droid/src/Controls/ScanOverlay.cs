using Android.Content;
using Android.Util;
using Android.Views;

namespace Ixrono.Argus.App.Droid.Controls
{
    /// <summary>
    /// The layer laid over the camera preview on the scan screens; the screens size it from the
    /// display in OnWindowFocusChanged.
    /// </summary>
    public class ScanOverlay : View
    {
        public ScanOverlay(Context c) : base(c)
        {
        }

        /// <summary>
        /// Used when inflating from layout XML.
        /// </summary>
        public ScanOverlay(Context c, IAttributeSet a) : base(c, a)
        {
        }
    }
}
