/*
 * An ImageButton that forwards its Click event as ClickEx through a per-instance
 * ClickHandler.PreventDoubleClick call; ClickEx fires only when that call runs the callback.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Ixrono.Argus.App.Droid.Handlers;

namespace Ixrono.Argus.App.Droid.Controls
{
    public class ImageButtonEx : ImageButton
    {
        public event EventHandler ClickEx;
        
        private readonly ClickHandler _clickHandler = new ClickHandler();
        public ImageButtonEx(Context c, IAttributeSet a) : base(c, a)
        {
            Click += (sender, e) =>
            {
                _clickHandler.PreventDoubleClick(()=>
                {
                    ClickEx?.Invoke(sender, e);
                });
            };
        }
    }
}
