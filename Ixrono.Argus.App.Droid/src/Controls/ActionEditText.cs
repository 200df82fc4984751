/*
 * An EditText that can act as a button on one of its compound drawables. Touches go to
 * HandleClick, which raises ClickEx when the touch lands on the icon area. Other touches are
 * passed on to normal editing only when EnableTextField is true. The drawables are read once in
 * Initialize, so ShowIcon can remove them and later put the same ones back.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Ixrono.Argus.App.Droid.Handlers;


namespace Ixrono.Argus.App.Droid.Controls
{
    public class ActionEditText : EditText
    {
        /// <summary>
        /// Compound drawables read once in Initialize, in left, top, right, bottom order; ShowIcon
        /// reapplies them through the relative start, top, end, bottom setter.
        /// </summary>
        private Drawable[] _drawables;

        private readonly ClickHandler _clickHandler = new ClickHandler();
        
        public event EventHandler ClickEx;

        private bool _enableTextField;
        public bool EnableTextField
        {
            get { return _enableTextField; }
            set
            {
                _enableTextField = value;
                // Keeps Clickable in step with the flag; Initialize makes the same assignment with
                // the default false.
                Clickable = EnableTextField;
            }
        }

        private bool _showIcon;
        public bool ShowIcon
        {
            get { return _showIcon; }
            set
            {
                _showIcon = value;

                if (!_showIcon)
                {

                    SetCompoundDrawablesRelativeWithIntrinsicBounds(null, null, null, null);
                }
                else
                {
                    SetCompoundDrawablesRelativeWithIntrinsicBounds(_drawables[0], _drawables[1], _drawables[2], _drawables[3]);
                }

            }
        }


        public ActionEditText(Context context) : base(context)
        {
            Initialize();
        }

        public ActionEditText(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            Initialize();
        }

        public ActionEditText(Context context, IAttributeSet attrs, int defStyleAttr) :
            base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public ActionEditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
      : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        private void Initialize()
        {
            // With a Touch handler attached, HandleClick must pass touches on to OnTouchEvent
            // itself, which it does in the branches that are not icon hits.
            Touch += (sender, e) => HandleClick(sender, e);
            Clickable = EnableTextField;
            _drawables = GetCompoundDrawables();

        }

        public void HandleClick(object sender, EventArgs e)
        {
            var touchEventArgs = e as Android.Views.View.TouchEventArgs;
            var mEvent = touchEventArgs?.Event;
            if (mEvent == null)
            {
                return;
            }
            // Only the first non-null drawable is used; its index picks the hit area below, index
            // 0 (left) versus any other slot.
            var drawable = _drawables?.FirstOrDefault(d => d != null);
            if (!ShowIcon || drawable == null)
            {
                (sender as EditText)?.OnTouchEvent(mEvent);
                return;
            }
            // Raw coordinates are relative to the screen, so the view's screen position is
            // subtracted below; for example, RawX 350 with the view at x 100 gives modifiedX 250.
            var x = (int) Math.Round(mEvent.RawX);
            var y = (int) Math.Round(mEvent.RawY);

            // Get on screen position of the text view
            var location = new int[2];
            GetLocationOnScreen(location);

            // Make the touch position relative to the text view
            var modifiedX = x - location[0];
            var modifiedY = y - location[1];
            // A left drawable's hit area is the left compound padding over the full height; any
            // other slot uses x from Width - (CompoundPaddingRight + 200) to Width, e.g. Width 600
            // and padding 40 give 360 to 600.
            var drawableBounds = Array.IndexOf(_drawables, drawable) == 0 ? new Rect(0, 0, CompoundPaddingLeft, Height) : new Rect(Width - (CompoundPaddingRight + 200), 0, Width, Height);
            if (drawableBounds.Contains(modifiedX, modifiedY))
            {
                // ClickEx is raised only if ClickHandler.PreventDoubleClick runs this callback.
                _clickHandler.PreventDoubleClick(() =>
                {
                    ClickEx?.Invoke(sender, e);
                });
            }
            else
            {
                // Touches outside the icon area reach the text only when EnableTextField is true;
                // otherwise they are dropped.
                if (EnableTextField)
                    (sender as EditText)?.OnTouchEvent(mEvent);
            }
        }
    }
}
