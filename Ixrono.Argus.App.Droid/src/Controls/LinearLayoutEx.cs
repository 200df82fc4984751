/*
 * A LinearLayout whose own Click event is turned into ClickEx by way of this instance's
 * ClickHandler.PreventDoubleClick, so the whole layout can be bound as a clickable item.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;
using Ixrono.Argus.App.Droid.Handlers;

namespace Ixrono.Argus.App.Droid.Controls
{
    public class LinearLayoutEx : LinearLayout
    {
        public event EventHandler ClickEx;
        
        private readonly ClickHandler _clickHandler = new ClickHandler();

        public LinearLayoutEx(Context c, IAttributeSet a) : base(c, a)
        {
            Click += (sender, e) =>
            {
                _clickHandler.PreventDoubleClick(() =>
            {
                ClickEx?.Invoke(sender, e);
            });
      };
        }
    }
}
