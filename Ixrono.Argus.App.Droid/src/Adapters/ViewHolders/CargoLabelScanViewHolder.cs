/*
 * Row view for one scanned cargo label. It looks up the code text and the delete button once in
 * the constructor, then defers binding until the row has a data context. Once bound, it shows the
 * row view model's Barcode and wires the button click to its DeleteCommand.
 */
using Android.Views;
using Android.Widget;
using Ixrono.Argus.App.Core.ViewModels.Rows;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Ixrono.Argus.App.Droid.Adapters.ViewHolders
{
    public class CargoLabelScanViewHolder : MvxRecyclerViewHolder   
    {
        private readonly TextView _scanCode;
        private readonly ImageButton _deleteButton;

        public CargoLabelScanViewHolder(View view, IMvxAndroidBindingContext context) : base(view, context)
        {
            _scanCode = view.FindViewById<TextView>(Resource.Id.ListRowScanCode);
            _deleteButton = view.FindViewById<ImageButton>(Resource.Id.ListRowDelete);
            
            // DelayBind runs BindRow only once the holder receives its data context, so the
            // bindings target the row view model rather than null.
            this.DelayBind(BindRow);
        }

        private void BindRow()
        {
            // Disposing the binding set at the end of the method is what applies the bindings.
            using var bindingSet = this.CreateBindingSet<CargoLabelScanViewHolder, CargoLabelScanListRowViewModel>();
            bindingSet.Bind(_scanCode).For(v => v.Text).To(vm => vm.Barcode);
            bindingSet.Bind(_deleteButton).For(v => v.BindClick()).To(vm => vm.DeleteCommand);
        }
    }
}
