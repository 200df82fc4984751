/*
 * A ValidationEditText variant meant for the validation_multiline_edit_text layout. Only the
 * one-argument constructor calls its own InflateLayout. It does so after chaining through the
 * two-argument constructor, which has already inflated the base layout. The other constructors
 * behave as in the base class.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Ixrono.Argus.App.Droid.Controls
{
    public class ValidationMultiLineEditText : ValidationEditText
    {

        public ValidationMultiLineEditText(Context context) : this(context, null)
        {
            InflateLayout(context);
        }

        public ValidationMultiLineEditText(Context context, IAttributeSet attrs) : base(context,attrs)
        {
        }

        public ValidationMultiLineEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ValidationMultiLineEditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }
        protected ValidationMultiLineEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// A private method separate from the base method of the same name; it inflates the
        /// multi-line layout into this view and calls FindControls to look up the text field and
        /// message again.
        /// </summary>
        void InflateLayout(Context context)
        {
            var service = context.GetSystemService(Context.LayoutInflaterService);
            if (!(service is Android.Views.LayoutInflater inflater)) return;
            inflater.Inflate(Resource.Layout.validation_multiline_edit_text, this);
            FindControls();
        }
    }
}
