/*
 * A LinearLayout that wraps an AppCompatEditText and a validation message, inflated from
 * validation_edit_text. Every text change runs ValidateInput. That method treats a trailing
 * newline as a move to the next field; otherwise, when ValidationEnabled is true, it marks blank
 * text with an error background and shows the message. It then raises PropertyChanged for Text.
 * Only the one- and two-argument constructors inflate the layout; the other constructors leave
 * TextField and ValidationMessage unset.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using System.ComponentModel;

using Android.Views.InputMethods;
using Android.Graphics;

namespace Ixrono.Argus.App.Droid.Controls
{
    public class ValidationEditText : LinearLayout,INotifyPropertyChanged
    {
        protected AppCompatEditText TextField;
        protected LinearLayout ValidationMessage;

        private bool _validationEnabled;

        /// <summary>
        /// Raised for Text at the end of every ValidateInput pass, so bindings see both typed
        /// changes and the newline trim.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public ValidationEditText(Context context) : this(context, null)
        {
        }

        public ValidationEditText(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            InflateLayout(context);
        }

        public ValidationEditText(Context context, IAttributeSet attrs, int defStyleAttr) :
            base(context, attrs, defStyleAttr)
        {
        }

        public ValidationEditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
        : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ValidationEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference,
            transfer)
        {
        }

        public bool ValidationEnabled
        {
            get => _validationEnabled;
            set
            {
                _validationEnabled = value;
                // Validates at once, so turning validation on for an empty field shows the error
                // without waiting for a text change.
                ValidateInput();
            }
        }

        public string Text
        {
           get => TextField.Text;
           set => TextField.Text = value;
        }

        public string Hint
        {
           get => TextField.Hint;
           set => TextField.Hint = value;
        }

        public bool HasValidationError
        {
            // The error flag is stored as the message view's visibility, so reading or setting it
            // needs ValidationMessage to have been found.
            get => ValidationMessage.Visibility == ViewStates.Visible;
            set => ValidationMessage.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
        }


        protected void ValidateInput()
        {
            if(TextField == null)
                return;

            // A trailing newline is handled first, and validation is skipped for this pass.
            if (TextField.Text?.EndsWith("\n") ?? false)
            {
                var nextField = TextField.FocusSearch(FocusSearchDirection.Down);

                if (nextField != null)
                {
                    nextField.RequestFocus();
                }
                else
                {
                    var immService = Context?.GetSystemService(Context.InputMethodService) as InputMethodManager;
                    immService?.HideSoftInputFromWindow(TextField.WindowToken, HideSoftInputFlags.NotAlways);
                }

                // This assignment raises TextChanged and re-enters ValidateInput on the trimmed
                // text, where the blank check runs. For example, "\n" with validation on becomes
                // "" and then shows the error, with Text announced twice.
                TextField.Text = TextField.Text?.Substring(0, TextField.Text.Length - 1);
            }
            else if (ValidationEnabled && string.IsNullOrWhiteSpace(TextField.Text))
            {
                // Null, empty or whitespace-only text counts as an error only while
                // ValidationEnabled is true.
                TextField.SetBackgroundResource(Resource.Drawable.round_cornered_field_error);
                HasValidationError = true;
            }
            else
            {
                TextField.SetBackgroundResource(Resource.Drawable.round_cornered_field_secondarybackgroundcolor);
                HasValidationError = false;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text)));
        }

        void InflateLayout(Context context)
        {
            var service = context.GetSystemService(Context.LayoutInflaterService);

            // If the service is not a LayoutInflater, nothing is inflated and FindControls is
            // skipped.
            if (!(service is LayoutInflater inflater)) return;
            inflater.Inflate(Resource.Layout.validation_edit_text, this);
            FindControls();
        }

        protected void FindControls()
        {
            TextField = FindViewById<AppCompatEditText>(Resource.Id.edit_text);
            // Ties validation to every text change, including changes made through the Text
            // property.
            if (TextField != null)
                TextField.TextChanged += (sender, e) =>
                {
                    ValidateInput();
                };
            ValidationMessage = FindViewById<LinearLayout>(Resource.Id.validation_message);
        }
    }
}
