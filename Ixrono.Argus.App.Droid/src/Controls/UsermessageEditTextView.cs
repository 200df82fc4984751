/*
 * A RelativeLayout composite of a text input and a clear image, inflated from custom_usermessage.
 * ShowImage switches between editable input and a state with the clear image shown and input
 * disabled. Tapping the image runs ClearCommand.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Plugin.ImageEdit.Abstractions;
using MvvmCross.Commands;

namespace Ixrono.Argus.App.Droid.Controls
{
    public class UsermessageEditTextView : RelativeLayout
    {
        public EditText InputField { get; set; }
        private ImageView _clearImage { get; set; }
        public IMvxCommand ClearCommand { get; set; }

        private bool _showImage;
        public bool ShowImage
        {
            get => _showImage;
            set
            {
                _showImage = value;
                // The image and the input are always in opposite states, and both views must
                // already have been found by Initialize.
                _clearImage.Visibility = ShowImage ? ViewStates.Visible : ViewStates.Gone;
                InputField.Enabled = !ShowImage;
            }
        }

        public string InputText
        {
            get => InputField.Text;
            set
            {
                InputField.Text = value;
                // Moves the cursor to the end of the new text; for null text it goes to position
                // 0.
                InputField.SetSelection(value?.Length ?? 0);
            }
        }

        public string InputHint
        {
            get => InputField.Hint;
            set => InputField.Hint = value;
        }

        public UsermessageEditTextView(Context context, IAttributeSet a) : base(context, a)
        {
            Initialize(context);
        }

        public void Initialize(Context context)
        {
            (context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater)?.Inflate(Resource.Layout.custom_usermessage, this);
            InputField = FindViewById<EditText>(Resource.Id.input_text);
            _clearImage = FindViewById<ImageView>(Resource.Id.clear_btn);
            // The handler is attached only when the layout has a clear_btn. ClearCommand is read
            // at click time, so it can be set after construction, and a null command does nothing.
            if (_clearImage != null)
                _clearImage.Click += (sender, e) =>
                {
                    ClearCommand?.Execute();
                };
        }
    }
}
