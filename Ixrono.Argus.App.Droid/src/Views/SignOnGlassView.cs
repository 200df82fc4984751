/*
 * Collects a handwritten signature and typed identification for the view model. InitView finds the
 * views, sets their texts from translation keys and restyles the signature pad. DoBind ties the
 * back button, header, identification field and send button to the view model. Each finished
 * stroke re-encodes the whole pad as a base64 PNG Document in ViewModel.Signature, and clearing
 * the pad sets it back to null.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Droid.Bindings;
using Ixrono.Argus.App.Droid.Controls;
using Ixrono.Argus.App.Droid.Extensions;
using Ixrono.Argus.App.Droid.Listeners;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models;
using Xamarin.Controls;

namespace Ixrono.Argus.App.Droid.Views
{
	/// <summary>
	/// Declaring orientation and screen size changes here keeps the activity alive on rotation, so
	/// the drawn signature and typed identification survive without being re-created.
	/// </summary>
	[Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize
		, WindowSoftInputMode = SoftInput.AdjustResize)]
	public class SignOnGlassView : CompatViewBase<SignOnGlassViewModel>
	{
		ImageButtonEx _backButton;
		TextView _titleTextView;
		TextView _headerTextView;
		TextView _identificationTextView;
		EditText _identificationEditText;
		TextView _signatureTextView;
		ImageButton _refreshSignatureButton;
		SignaturePadView _signaturePadView;
		Button _saveButton;

		public SignOnGlassView() : base(Resource.Layout.SignOnGlassView)
		{
		}

		protected override void InitView()
		{
			_backButton = FindViewById<ImageButtonEx>(Resource.Id.BackImageButton);
			_titleTextView = FindViewById<TextView>(Resource.Id.titleTextView);
			_headerTextView = FindViewById<TextView>(Resource.Id.headerTextView);
			_identificationTextView = FindViewById<TextView>(Resource.Id.idInformationTextView);
			_identificationEditText = FindViewById<EditText>(Resource.Id.idInformationEditText);
			_signatureTextView = FindViewById<TextView>(Resource.Id.signatureTextView);
			_refreshSignatureButton = FindViewById<ImageButton>(Resource.Id.refreshSignatureButton);
			_signaturePadView = FindViewById<SignaturePadView>(Resource.Id.signPad);
			_saveButton = FindViewById<Button>(Resource.Id.btnSave);

			_titleTextView.Text = "SignatureIdCheck".Translate();
			_identificationTextView.Text = "Identification".Translate();
			_signatureTextView.Text = "Signature".Translate();
			_saveButton.Text = "Send".Translate();
			_identificationEditText.Hint = "IdentificationPlaceholder".Translate();
			_identificationEditText.SetOnEditorActionListener(new OnEditorActionListener(IdInformationOnActionClick));

			_refreshSignatureButton.Click += RefreshSignatureButtonOnClick;
			_signaturePadView.StrokeCompleted += SignaturePadViewOnStrokeCompleted;
			_signaturePadView.Cleared += SignaturePadViewOnCleared;
			_signaturePadView.Caption.Text = "SignaturePlaceholder".Translate();
			// The color is resolved against a newly created theme, not the activity's own theme.
			_signaturePadView.Caption.SetTextColor(Resources.GetColor(Resource.Color.purple2, Resources.NewTheme()));

			_signaturePadView.Caption.SetTextSize(ComplexUnitType.Sp, 14);
			// Below Android 9 the caption keeps its default typeface.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.P)
			{
				_signaturePadView.Caption.SetTypeface(Resources.GetFont(Resource.Font.arial_regular), TypefaceStyle.Normal);
			}

			// New layout params centre the caption in its parent when that parent is a
			// RelativeLayout.
			var layoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
			layoutParams.AddRule(LayoutRules.CenterInParent);
			_signaturePadView.Caption.LayoutParameters = layoutParams;
			_signaturePadView.SignatureLine.Visibility = ViewStates.Gone;
			// Alpha 0 hides the clear label but keeps it in the layout, unlike the Gone views
			// around it.
			_signaturePadView.ClearLabel.Alpha = 0;
			_signaturePadView.SignaturePrompt.Visibility = ViewStates.Gone;
		}

		protected override void OnDestroy()
		{
			// Removes the click and pad handlers added in InitView, so the pad and the button no
			// longer hold this activity.
			_refreshSignatureButton.Click -= RefreshSignatureButtonOnClick;
			_signaturePadView.StrokeCompleted -= SignaturePadViewOnStrokeCompleted;
			_signaturePadView.Cleared -= SignaturePadViewOnCleared;
			base.OnDestroy();
		}

		private bool IdInformationOnActionClick(ImeAction actionId, KeyEvent e)
		{
			// Only Done is consumed: it hides the keyboard and returns true. Any other action
			// returns false, so default handling runs.
			if (actionId == ImeAction.Done)
			{
				this.HideKeyboard(_identificationEditText);

				return true;
			}

			return false;
		}

		protected override void DoBind()
		{
			base.DoBind();

			// MvvmCross applies the collected bindings when the set is disposed at the end of the
			// using block.
			using (var bindingSet = this.CreateBindingSet<SignOnGlassView, SignOnGlassViewModel>())
			{
				bindingSet.Bind(_backButton)
					.For(v => v.BindClickEx())
					.To(vm => vm.BackCommand);
				bindingSet.Bind(_headerTextView)
					.To(vm => vm.HeaderText);
				// With no For clause, these use each view's default binding: the field's text and
				// the button's click.
				bindingSet.Bind(_identificationEditText)
					.To(vm => vm.IdInformation);
				bindingSet.Bind(_saveButton)
					.To(vm => vm.SaveCommand);
			}
		}

		private void SignaturePadViewOnCleared(object sender, EventArgs e)
		{
			// Null means there is no signature, and the placeholder caption shows again.
			ViewModel.Signature = null;
			_signaturePadView.Caption.Text = "SignaturePlaceholder".Translate();
		}

		private void SignaturePadViewOnStrokeCompleted(object sender, EventArgs e)
		{
			_signaturePadView.Caption.Text = string.Empty;
			// The using block disposes the bitmap on every path, including the early return and
			// the catch.
			using (var signatureBitmap = _signaturePadView.GetImage(true, true))
			{
				try
				{
					// With no image, the previous Signature value is kept.
					if (signatureBitmap == null)
					{
						return;
					}

					var androidStream = new System.IO.MemoryStream();
					signatureBitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, androidStream);
					ViewModel.Signature = new Document
					{
						Base64 = Convert.ToBase64String(androidStream.ToArray()),
						Extension = ".png",
						FileName = "SIGNATURE"
					};
				}
				catch (Exception ex)
				{
					// If compression or encoding fails, Signature keeps its previous value and the
					// exception message is reported.
					ViewModel.ShowError("Could not save the signature: " + ex.Message);
				}
			}
		}

		private void RefreshSignatureButtonOnClick(object sender, EventArgs e)
		{
			// This only wipes the pad; resetting Signature and the caption is left to the Cleared
			// handler.
			_signaturePadView.Clear();
		}
	}
}
