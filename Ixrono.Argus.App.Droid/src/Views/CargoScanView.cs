/*
 * Shows a live camera barcode scanner and passes each decoded text to the view model. OnCreate
 * finds the layout views and asks for camera permission. OnResume, or a granted permission result,
 * then calls LoadScanner, which swaps in a new ZXingSurfaceView, starts decoding and sizes the
 * layout from the screen height. OnPause stops decoding and switches the torch off. All these
 * methods share the _scanner field, which stays null until permission is granted.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using MvvmCross;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid.Controls;
using Ixrono.Argus.App.Droid.Extensions;
using Ixrono.Argus.App.Plugins;
using System;
using System.Diagnostics;
using ZXing;
using ZXing.Mobile;
using Color = Android.Graphics.Color;
using Rect = Android.Graphics.Rect;
using Permission = Ixrono.Argus.App.Plugins.Permission;
using Result = ZXing.Result;

namespace Ixrono.Argus.App.Droid.Views
{
    /// <summary>
    /// Handling orientation and screen size changes itself keeps the activity and its running
    /// scanner alive on rotation.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class CargoScanView : CompatViewBase<CargoScanViewModel>
    {
        /// <summary>
        /// Null until LoadScanner runs; every method that uses it checks for null first.
        /// </summary>
        private ZXingSurfaceView _scanner;
        private ScanOverlay _overlay;
        private LinearLayout _previewLayout;
        private RelativeLayout _footerAndHeader;
        private ImageButtonEx _flashButton;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.CargoScanView);
            _previewLayout = FindViewById<LinearLayout>(Resource.Id.mainlayer);
            _overlay = FindViewById<ScanOverlay>(Resource.Id.overlay);
            _footerAndHeader = FindViewById<RelativeLayout>(Resource.Id.footerAndHeader);
            // The torch toggle is found under the BackImageButton id, and the null check lets the
            // layout omit it.
            _flashButton = FindViewById<ImageButtonEx>(Resource.Id.BackImageButton);
            if (_flashButton != null)
            {
                _flashButton.ClickEx += OnFlashButtonClick;
            }

            // This only asks for permission; the scanner is built later, from OnResume or
            // OnRequestPermissionsResult.
            Mvx.IoCProvider.Resolve<IAppInfoPlugin>().RequestPermission(Permission.Camera);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (Mvx.IoCProvider.Resolve<IAppInfoPlugin>().HasPermission(Permission.Camera))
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

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            var grantedPermissions = GetGrantedPermissions(permissions, grantResults);
            var result = Mvx.IoCProvider.Resolve<IAppInfoPlugin>().PermissionsReceived(grantedPermissions, requestCode);

            // Results for other permission types are ignored. A denial shows the
            // AccessDeniedCamera error and leaves _scanner null, so no preview appears.
            if (result.Type == PermissionType.Camera)
            {
                if (result.IsGranted)
                {
                    LoadScanner();
                }
                else
                {
                    ViewModel.ShowError("AccessDeniedCamera");
                }
            }
        }

        private void OnFlashButtonClick(object sender, System.EventArgs e)
        {
            _scanner?.ToggleTorch();
            // ?? binds tighter than ?:, so a null scanner counts as torch off and shows the off
            // icon. The state is read after the toggle, so the icon matches the new state.
            _flashButton.SetImageDrawable(GetDrawable(_scanner?.IsTorchOn ?? false ? Resource.Drawable.ic_flash_on_white : Resource.Drawable.ic_flash_off_white));
        }

        private void LoadScanner()
        {
            // Both OnResume and the permission callback can call this, so any earlier surface is
            // removed and disposed first, leaving a single preview in the layout.
            if (_scanner != null)
            {
                _previewLayout.RemoveView(_scanner);
                _scanner.Dispose();
                _scanner = null;
            }

            _scanner = new ZXingSurfaceView(this);
            _previewLayout.AddView(_scanner, 0);
            StartScanning(ScanResult, ViewModel.ScanningOptions);
            // Called directly so the sizes are set as soon as the scanner exists, not only on the
            // next focus change.
            OnWindowFocusChanged(true);
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            if (_scanner == null) return;

            var viewHeight = this.GetScreenHeight();
            var viewWidth = this.GetScreenWidth();

            if (_overlay?.LayoutParameters is FrameLayout.LayoutParams overlayLayoutParams)
            {
                // The overlay gets the screen height less 220 dp, with 40 dp above and 110 dp
                // below. If DpToPx(220) gives 440 px, a 2000 px screen yields a 1560 px overlay.
                overlayLayoutParams.Height = viewHeight - this.DpToPx(220);
                overlayLayoutParams.Width = viewWidth;
                overlayLayoutParams.TopMargin = this.DpToPx(40);
                overlayLayoutParams.BottomMargin = this.DpToPx(110);
                _overlay.LayoutParameters = overlayLayoutParams;
            }

            if (_previewLayout is not null)
            {
                if (_previewLayout.LayoutParameters is FrameLayout.LayoutParams previewLayoutParams)
                {
                    // The preview is 40 dp taller than the overlay; at the same 2 px per dp this
                    // gives 2000 − 360 = 1640 px.
                    previewLayoutParams.Height = viewHeight - this.DpToPx(180);
                    previewLayoutParams.Width = viewWidth;
                    _previewLayout.LayoutParameters = previewLayoutParams;
                }

                if (_footerAndHeader.LayoutParameters is FrameLayout.LayoutParams mainLayoutParams)
                {
                    mainLayoutParams.Height = viewHeight;
                    mainLayoutParams.Width = viewWidth;
                    _footerAndHeader.LayoutParameters = mainLayoutParams;
                }
            }
        }

        public void StartScanning(Action<Result> scanResultHandler, ZXing.Mobile.MobileBarcodeScanningOptions options = null)
        {
            _scanner?.StartScanning(scanResultHandler, options);
        }

        public void StopScanning()
        {
            if (_scanner == null) return;
            _scanner.StopScanning();
            // The torch goes off together with decoding, so the light does not stay on while the
            // screen is away.
            if (_scanner.IsTorchOn)
            {
                _scanner.ToggleTorch();
            }
        }

        private void ScanResult(Result result)
        {
            // Only the decoded text is forwarded, and the second argument is always false from
            // this view.
            ViewModel.ReceivedScanResult(result.Text, false);
        }
    }
}
