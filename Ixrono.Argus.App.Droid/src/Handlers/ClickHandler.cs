/*
 * Throttles an action so that, of several taps less than one second apart, only the first one
 * runs.
 */
using System;
using Android.OS;

namespace Ixrono.Argus.App.Droid.Handlers
{
    public class ClickHandler 
    {
        private long _lastClickTime = 0;

        public void PreventDoubleClick(Action methodToExecute)
        {
            const int  clickDelay = 1000; 
            // Zero means nothing has run yet, so the first call always runs. Example: a tap 500 ms
            // after one that ran is dropped, and a dropped tap does not restart the one-second
            // window.
            if (_lastClickTime != 0 && SystemClock.ElapsedRealtime() - _lastClickTime < clickDelay)
            {
                return;
            }

            _lastClickTime = SystemClock.ElapsedRealtime();

            methodToExecute?.Invoke();
        }
    }
}
