/*
 * A Button that raises ClickEx from its own Click event. Each click goes through this instance's
 * ClickHandler.PreventDoubleClick, so subscribers listen to ClickEx instead of Click.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Ixrono.Argus.App.Droid.Handlers;

namespace Ixrono.Argus.App.Droid.Controls
{
    public class ButtonEx : Button
    {
        public event EventHandler ClickEx;

        private readonly ClickHandler _clickHandler = new ClickHandler();
                
        public ButtonEx(Context c, IAttributeSet a) : base(c,a)
        {
            Click += (sender, e) =>
            {
                _clickHandler.PreventDoubleClick(() =>
                {
                    ClickEx?.Invoke(sender,e);
                });
            };
        }
    }
}
