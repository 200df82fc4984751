/*
 * Activity that collects cargo label codes either from a ZXing camera scanner or from a typed
 * entry, and sends each code to the view model. The camera permission is requested on create.
 * LoadScanner then builds the scanner surface on resume or when the permission is granted, and
 * OnPause stops it and turns off the torch. _scanner stays null until permission exists, and every
 * method that touches it checks for null first. Window layout sizing runs only once a scanner
 * exists.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Google.Android.Material.Card;
using MvvmCross.Binding.Extensions;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid.Controls;
using Ixrono.Argus.App.Droid.Extensions;
using MvvmCross.Binding.BindingContext;
using Ixrono.Argus.App.Droid.Bindings;
using Ixrono.Argus.App.Plugins;
using ZXing;
using ZXing.Mobile;

namespace Ixrono.Argus.App.Droid.Views
{
    [Activity(ConfigurationChanges = DefaultConfigSettings)]
    public class CargoLabelScanView : CompatViewBase<CargoLabelScanViewModel>
    {
        #region Controls
        private LinearLayout _scannerLayout;
        private ImageButton _backButton;
        private TextView _scanTextView;
        private ImageButtonEx _flashButton;
        private EditText _scanLabelValueEditText;
        private LinearLayoutEx _showScanLabelList;
        private TextView _totalTextView;
        private TextView _totalScanned;
        private ButtonEx _completeButton;
        private ZXingSurfaceView _scanner;
        private ScanOverlay _overlay;
        private RelativeLayout _footerAndHeader;
        #endregion

        public CargoLabelScanView() : base(Resource.Layout.CargoLabelScanView)
        { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Xamarin.Essentials needs the current activity registered before its platform APIs
            // can be used.
            Xamarin.Essentials.Platform.Init(this, bundle);

            MvvmCross.Mvx.IoCProvider.Resolve<IAppInfoPlugin>().RequestPermission(Permission.Camera);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The check runs on each resume because OnPause released the camera; without the
            // permission no scanner is built, and scanner calls do nothing.
            if (MvvmCross.Mvx.IoCProvider.Resolve<IAppInfoPlugin>().HasPermission(Permission.Camera))
            {
                LoadScanner();
            }
        }

        protected override void OnPause()
        {
            // The camera and torch are let go while the screen is away; resume builds a new scanner.
            StopScanning();
            base.OnPause();
        }

        protected override void InitView()
        {
            _scannerLayout = FindViewById<LinearLayout>(Resource.Id.scannerLayout);
            _backButton = FindViewById<ImageButton>(Resource.Id.backButton);
            _scanTextView = FindViewById<TextView>(Resource.Id.scanTextView);
            _flashButton = FindViewById<ImageButtonEx>(Resource.Id.toggleFlashButton);
            _scanLabelValueEditText = FindViewById<EditText>(Resource.Id.scanLabelValueEditText);
            _showScanLabelList = FindViewById<LinearLayoutEx>(Resource.Id.showScanLabelListButton);
            _totalTextView = FindViewById<TextView>(Resource.Id.totalTextView);
            _totalScanned = FindViewById<TextView>(Resource.Id.totalScanned);
            _completeButton = FindViewById<ButtonEx>(Resource.Id.completeButton);
            _overlay = FindViewById<ScanOverlay>(Resource.Id.overLay);
            _footerAndHeader = FindViewById<RelativeLayout>(Resource.Id.footerAndHeader);
            _scanTextView.Text = "Scan".Translate();
            _scanLabelValueEditText.Hint = "Code".Translate();
            _totalTextView.Text = "Total".Translate();
            _completeButton.Text = "Complete".Translate();
            _scanLabelValueEditText.SetFocusable(ViewFocusability.Focusable);
            // Keyboard actions on the code field are routed to EnterText, which adds the typed
            // code.
            _scanLabelValueEditText.EditorAction += EnterText;
        }

        protected override void DoBind()
        {
            #region Databindings
            using (var bindingSet = this.CreateBindingSet<CargoLabelScanView, CargoLabelScanViewModel>())
            {
                bindingSet.Bind(_backButton)
                .For(v => v.BindClick())
                .To(vm => vm.BackCommand);

                bindingSet.Bind(_scanLabelValueEditText)
                .For(v => v.Text)
                .To(vm => vm.ScanValue);

                bindingSet.Bind(_showScanLabelList)
                .For(v => v.BindClickEx())
                .To(vm => vm.ShowListCommand);

                bindingSet.Bind(_totalScanned)
                .For(v => v.Text)
                .To(vm => vm.Totals);

                bindingSet.Bind(_completeButton)
                .For(v => v.BindClickEx())
                .To(vm => vm.CompleteCommand);

                // The flash handler is attached by hand rather than bound, because it acts on this
                // view's scanner instead of the view model.
                if (_flashButton != null)
                {
                    _flashButton.ClickEx += (sender, e) =>
                    {
                        _scanner?.ToggleTorch();
                        // The icon follows the torch state read after the toggle; with no scanner
                        // the comparison is false, so the off icon is shown.
                        _flashButton.SetImageDrawable(GetDrawable(_scanner?.IsTorchOn == true ? Resource.Drawable.flashlight_on : Resource.Drawable.flashlight_off));
                    };
                }
            }
            #endregion
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            var permissionGranted = GetGrantedPermissions(permissions, grantResults);
            var appPermission = MvvmCross.Mvx.IoCProvider.Resolve<IAppInfoPlugin>().PermissionsReceived(permissionGranted, requestCode);

            #region Camera
            // Only a camera result is handled here; results for any other permission type are
            // ignored.
            if (appPermission.Type == PermissionType.Camera)
            {
                if (appPermission.IsGranted)
                {
                    LoadScanner();
                }
                else
                {
                    ViewModel.ShowError("AccessDeniedCamera");
                }
            }
            #endregion

        }

        /// <summary>
        /// The handler is called for each decoded barcode; before a scanner exists this call does
        /// nothing.
        /// </summary>
        public void StartScanning(Action<ZXing.Result> scanResultHandler, MobileBarcodeScanningOptions options = null)
        {
            _scanner?.StartScanning(scanResultHandler, options);
        }

        public void StopScanning()
        {
            if (_scanner == null)
            {
                return;
            }

            _scanner.StopScanning();

            // The torch is switched off along with scanning so that it does not stay lit while the
            // screen is paused.
            if (_scanner.IsTorchOn)
            {
                _scanner.ToggleTorch();
            }
        }

        /// <summary>
        /// Called from both OnResume and the permission result, so any earlier surface is removed
        /// and disposed first and only one camera surface exists at a time.
        /// </summary>
        private void LoadScanner()
        {
            if (_scanner != null)
            {
                _scannerLayout.RemoveView(_scanner);
                _scanner.Dispose();
                _scanner = null;
            }

            _scanner = new ZXingSurfaceView(this);
            // Index 0 places the camera surface beneath the layout's other children.
            _scannerLayout.AddView(_scanner, 0);
            StartScanning(ScanResult, ViewModel.ScanningOptions);
            // Sizing is run directly, because the window may already hold focus and then no focus
            // change would trigger it.
            OnWindowFocusChanged(true);
        }

        /// <summary>
        /// Sizes the overlay, scanner layout and header to the screen. For example, with a screen
        /// height of 2000 px and a density where 220 dp is 660 px, the overlay gets 1340 px with
        /// margins of 120 and 330, and the scanner layout gets 1460.
        /// </summary>
        public override void OnWindowFocusChanged(bool hasFocus)
        {

            if (_scanner == null)
            {
                return;
            }


            int height = this.GetScreenHeight();
            int width = this.GetScreenWidth();

            // The overlay is resized only when it is present and its layout parameters exist.
            var lp = (FrameLayout.LayoutParams)_overlay?.LayoutParameters;
            if (lp != null)
            {
                lp.Height = height - this.DpToPx(220);
                lp.Width = width;

                lp.TopMargin = this.DpToPx(40);
                lp.BottomMargin = this.DpToPx(110);

                _overlay.LayoutParameters = lp;
            }

            if (_scannerLayout != null)
            {
                if (_scannerLayout.LayoutParameters is FrameLayout.LayoutParams scannerLp)
                {
                    scannerLp.Height = height - this.DpToPx(180);
                    scannerLp.Width = width;

                    _scannerLayout.LayoutParameters = scannerLp;
                }

                if (_footerAndHeader.LayoutParameters is FrameLayout.LayoutParams headerlp)
                {
                    headerlp.Height = height;
                    headerlp.Width = width;

                    _footerAndHeader.LayoutParameters = headerlp;
                }
            }
        }

        private void EnterText(object sender, TextView.EditorActionEventArgs e)
        {
            // Done, Go and Send each add the code, and other editor actions are ignored; the
            // command receives the field's current text.
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Done ||
                   e.ActionId == Android.Views.InputMethods.ImeAction.Go ||
                   e.ActionId == Android.Views.InputMethods.ImeAction.Send)
            {
                ViewModel.AddLabelCommand.Execute(_scanLabelValueEditText.Text);
            }
        }

        private void ScanResult(ZXing.Result result)
        {
            // Only the decoded text reaches the view model; the format and other result data are
            // dropped.
            ViewModel.ReceivedScanResult(result.Text);
        }
    }
}
