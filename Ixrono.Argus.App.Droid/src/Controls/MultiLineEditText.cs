/*
 * An AppCompatEditText in which a typed newline acts as a next key. OnTextChanged checks for a
 * trailing newline. If it finds one, it moves focus to the field below, or hides the soft keyboard
 * when there is no such field, and then removes that newline.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using AndroidX.AppCompat.Widget;
using Java.Lang;

namespace Ixrono.Argus.App.Droid.Controls
{
    public class MultiLineEditText : AppCompatEditText
    {
        public MultiLineEditText(Context context) : base(context)
        {
        }

        public MultiLineEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MultiLineEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected MultiLineEditText(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            base.OnTextChanged(text, start, lengthBefore, lengthAfter);
            // Only a newline at the very end is caught; one in the middle of the text stays.
            if (Text?.EndsWith("\n") ?? false)
            {
                var nextField = FocusSearch(FocusSearchDirection.Down);
                if (nextField != null)
                {
                    nextField.RequestFocus();
                }
                else
                {
                    var immService =
                        Context?.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
                    immService?.HideSoftInputFromWindow(WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                }

                // Assigning Text runs OnTextChanged again on the trimmed text. For example, "ab\n"
                // becomes "ab" and the second pass does nothing, while "ab\n\n" is trimmed twice.
                Text = Text?.Substring(0, Text.Length - 1);
            }
        }
    }
}
