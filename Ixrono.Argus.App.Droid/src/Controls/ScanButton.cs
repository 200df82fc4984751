/*
 * A LinearLayout composite that inflates custom_scanner and sets its label to the result of
 * Translate on "Scan". It raises ClickEx from the container's own Click event through a
 * ClickHandler. All four constructors go through InflateLayout, so the view fields and the Click
 * subscription exist whichever constructor the framework calls.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Droid.Handlers;

namespace Ixrono.Argus.App.Droid.Controls
{
    public class ScanButton : LinearLayout
    {
        public LinearLayout MainLayoutEx;
        public TextView TextView;
        public ImageView ImageView;
        
        public event EventHandler ClickEx;
        
        private readonly ClickHandler _clickHandler = new ClickHandler();

        #region Constructors

        public ScanButton(Context context) : base(context)
        {
            InflateLayout(context);
        }

        public ScanButton(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            InflateLayout(context);
        }

        public ScanButton(Context context, IAttributeSet attrs, int defStyleAttr) :
            base(context, attrs, defStyleAttr)
        {
            InflateLayout(context);
        }

        public ScanButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            InflateLayout(context);
        }

        #endregion

        private void InflateLayout(Context context)
        {
            var inflater = context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;

            // Inflating into this view attaches the layout's children, so the FindViewById calls
            // below can find the container, label and glyph.
            inflater.Inflate(Resource.Layout.custom_scanner, this);
            
            MainLayoutEx = FindViewById<LinearLayout>(Resource.Id.custom_button_ex);
            TextView = FindViewById<TextView>(Resource.Id.label);
            TextView.Text = "Scan".Translate();
            ImageView = FindViewById<ImageView>(Resource.Id.glyph);
            
            // The subscription is on this container itself; ClickEx is raised only if
            // PreventDoubleClick runs the callback.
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
