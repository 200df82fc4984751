/*
 * Activity that lists the scanned cargo label codes and offers back and confirm actions. InitView
 * looks up the controls and sets their translated text, and DoBind then wires them to the view
 * model. DoBind relies on the fields that InitView fills, so InitView must run first. The list
 * itself is shown through an adapter whose items come from the view model's scanned codes.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using MvvmCross.Binding.Extensions;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid.Adapters;
using MvvmCross.Binding.BindingContext;
using Ixrono.Argus.App.Droid.Bindings;
using Ixrono.Argus.App.Droid.Controls;

namespace Ixrono.Argus.App.Droid.Views
{
    [Activity(ConfigurationChanges = DefaultConfigSettings)]
    public class CargoLabelScanListView : CompatViewBase<CargoLabelScanListViewModel>
    {
        #region Controls
        private ImageButton _backButton;
        private TextView _toolbarTitle;
        private MvxRecyclerView _scannedLabelsRecyclerView;
        private ButtonEx _completeListButton;
        #endregion

        /// <summary>
        /// The layout resource is handed to the base view, and the controls below are looked up in
        /// that layout.
        /// </summary>
        public CargoLabelScanListView() : base(Resource.Layout.CargoLabelScanListView)
        { }


        protected override void InitView()
        {
            _backButton = FindViewById<ImageButton>(Resource.Id.backButton);
            _toolbarTitle = FindViewById<TextView>(Resource.Id.toolbarTitle);
            _scannedLabelsRecyclerView = FindViewById<MvxRecyclerView>(Resource.Id.scannedLabelsRecyclerView);
            _completeListButton = FindViewById<ButtonEx>(Resource.Id.completeListButton);
            // These texts are set once in code rather than bound, so they do not follow later view
            // model changes.
            _toolbarTitle.Text = "ScanOverview".Translate();
            _completeListButton.Text = "Confirm".Translate();
        }

        protected override void DoBind()
        {
            // The adapter gets this view's binding context so that its item views can bind to
            // their own items.
            var adapter = new CargoLabelScanAdapter((IMvxAndroidBindingContext)BindingContext);
            _scannedLabelsRecyclerView.Adapter = adapter;
            #region Databindings
            // Disposing the binding set at the end of the using block applies the bindings it
            // collects.
            using (var bindingSet = this.CreateBindingSet<CargoLabelScanListView, CargoLabelScanListViewModel>())
            {
                bindingSet.Bind(_backButton)
                    .For(v => v.BindClick())
                    .To(vm => vm.BackCommand);

                // The adapter, not the recycler view, is bound to ScannedCodes, so rows are built
                // from that collection.
                bindingSet.Bind(adapter)
                .For(v => v.ItemsSource)
                .To(vm => vm.ScannedCodes);

                bindingSet.Bind(_completeListButton)
                    .For(v => v.BindClick())
                    .To(vm => vm.CompleteCommand);


            }

            #endregion
        }
    }
}
