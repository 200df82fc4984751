/*
 * A LinearLayout composite that inflates the add_document layout into itself. It exposes the child
 * views as public fields, so callers can reach the border, image, label and action button
 * directly.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Ixrono.Argus.App.Droid.Controls
{
    public class AddDocumentLayout : LinearLayout
    {
        public LinearLayout MainLayout;
        public TextView Label;
        public ImageButtonEx ActionButton;
        public ImageView ImageView;
        public View Border;
        
        public AddDocumentLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // Only the attribute-set constructor exists, so the fields are filled as part of XML
            // inflation.
            InflateLayout(context);
        }

        public string Text
        {
            // Reads and writes the label directly, so InflateLayout must have found the label
            // first.
            get => Label.Text;
            set => Label.Text = value;
        }
        
        protected void InflateLayout(Context context)
        {
            var inflater = context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;

            // Inflating with this view as the root attaches the children, which lets FindViewById
            // below locate them.
            inflater.Inflate(Resource.Layout.add_document, this);

            MainLayout = FindViewById<LinearLayout>(Resource.Id.main_layout);
            Border = FindViewById<View>(Resource.Id.border);
            Label = FindViewById<TextView>(Resource.Id.label);
            ImageView = FindViewById<ImageView>(Resource.Id.image_view);
            ActionButton = FindViewById<ImageButtonEx>(Resource.Id.action_button);
        }
    }
}
