/*
 * Recycler adapter for scanned cargo label rows. Each new row gets its own binding context, built
 * from the parent view's context and the adapter's layout inflater holder, and is wrapped in a
 * CargoLabelScanViewHolder.
 */
using Android.Views;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Ixrono.Argus.App.Droid.Adapters.ViewHolders;

namespace Ixrono.Argus.App.Droid.Adapters
{
    public class CargoLabelScanAdapter : MvxRecyclerAdapter
    {
        public CargoLabelScanAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext)
        {
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // A fresh binding context is created for each holder, so each row binds against its
            // own data context instead of sharing the adapter's.
            var bindingContext = new MvxAndroidBindingContext(parent.Context, BindingContext.LayoutInflaterHolder);

            return new CargoLabelScanViewHolder(InflateViewForHolder(parent, viewType, bindingContext), bindingContext);
        }
    }
}
