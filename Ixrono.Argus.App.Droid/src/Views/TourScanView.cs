/*
 * Takes tour codes from the camera or from a text field and sends both through
 * ViewModel.CodeScannedCommand. OnCreate finds the views, hooks the torch button and the field's
 * editor action, and asks for camera permission. OnResume, or a granted permission result, calls
 * LoadScanner, which swaps in a new ZXingSurfaceView, starts decoding and sizes the overlay,
 * preview and header-footer container from the screen height. OnPause stops decoding and switches
 * the torch off.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views.InputMethods;
using Android.Widget;
using MvvmCross;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid.Controls;
using Ixrono.Argus.App.Droid.Extensions;
using Ixrono.Argus.App.Plugins;
using ZXing;
using ZXing.Mobile;
using Permission = Ixrono.Argus.App.Plugins.Permission;
using Result = ZXing.Result;

namespace Ixrono.Argus.App.Droid.Views
{
	[Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class TourScanView : CompatViewBase<TourScanViewModel>
	{
		/// <summary>
		/// Null until camera permission is granted and LoadScanner runs; every use checks for null.
		/// </summary>
		private ZXingSurfaceView _scanner;
		private ScanOverlay _overlay;
		private LinearLayout _previewLayout;
		private RelativeLayout _footerAndHeader;
		private ImageButtonEx _flashButton;
		EditText _editTextView;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.TourScanView);
			_previewLayout = FindViewById<LinearLayout>(Resource.Id.mainlayer);
			_overlay = FindViewById<ScanOverlay>(Resource.Id.overlay);
			_footerAndHeader = FindViewById<RelativeLayout>(Resource.Id.footerAndHeader);
			// The torch toggle comes from the BackImageButton id and is optional. The text field
			// has no null check, so the layout must contain it.
			_flashButton = FindViewById<ImageButtonEx>(Resource.Id.BackImageButton);
			_editTextView = FindViewById<EditText>(Resource.Id.editTextView);
			if (_flashButton != null)
			{
				_flashButton.ClickEx += OnFlashButtonClick;
			}
			_editTextView.EditorAction += EnterText;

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

			// Only camera results are acted on. A denial shows AccessDeniedCamera and no preview
			// is built.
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
			// A null scanner reads as torch off, and the icon shows the state after the toggle.
			_flashButton.SetImageDrawable(GetDrawable(_scanner?.IsTorchOn?? false ? Resource.Drawable.ic_flash_on_white : Resource.Drawable.ic_flash_off_white));
		}

		private void LoadScanner()
		{
			// Both OnResume and the permission callback can load a scanner, so the earlier surface
			// is removed and disposed first.
			if (_scanner != null)
			{
				_previewLayout.RemoveView(_scanner);
				_scanner.Dispose();
				_scanner = null;
			}

			_scanner = new ZXingSurfaceView(this);
			_previewLayout.AddView(_scanner, 0);
			StartScanning(ScanResult, ViewModel.ScanningOptions);
			OnWindowFocusChanged(true);
		}

		public override void OnWindowFocusChanged(bool hasFocus)
		{
			if (_scanner == null)
			{
				return;
			}

			var viewHeight = this.GetScreenHeight();
			var viewWidth = this.GetScreenWidth();

			if (_overlay?.LayoutParameters is FrameLayout.LayoutParams overlayLayoutParams)
			{
				// The overlay is the screen height less 220 dp, with margins of 40 dp and 110 dp,
				// and the preview is the screen height less 180 dp. At 2 px per dp, a 2000 px
				// screen gives 1560 px and 1640 px.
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

		public void StartScanning(System.Action<Result> scanResultHandler, ZXing.Mobile.MobileBarcodeScanningOptions options = null)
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
			// The torch is turned off together with decoding, so it does not stay lit while
			// paused.
			if (_scanner.IsTorchOn)
			{
				_scanner.ToggleTorch();
			}
		}

		private void ScanResult(Result result)
		{
			// Decoded text goes through the same command as typed text.
			ViewModel.CodeScannedCommand.Execute(result.Text);
		}

		private void EnterText(object sender, TextView.EditorActionEventArgs e)
		{
			// Done, Go and Send all submit the field's current text, which may be empty and stays
			// in the field. Other actions are ignored.
			if (e.ActionId == ImeAction.Done || e.ActionId == ImeAction.Go || e.ActionId == ImeAction.Send)
			{
				ViewModel.CodeScannedCommand.Execute(_editTextView.Text);
			}
		}
	}
}
