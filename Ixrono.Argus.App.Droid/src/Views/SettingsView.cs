/*
 * Settings screen that turns three text views (help, disclaimer and terms) into underlined links.
 * Each opens its view model URL in whatever app handles viewing it. A link is wired only if its
 * view exists in the layout.
 */
using Android.App;
using Android.Content.PM;
using Android.Gestures;
using Android.OS;
using Android.Widget;
using Ixrono.Argus.App.Core.ViewModels;
using Android.Content;
using Android.Graphics;
using Android.Net;

namespace Ixrono.Argus.App.Droid.Views
{
	[Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class SettingsView : CompatViewBase<SettingsViewModel>
	{
		public SettingsView() : base(Resource.Layout.activity_settings)
		{
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// base.OnCreate has already set the layout, since the constructor passed its id.
			var helpMobileBtn = (TextView)FindViewById(Resource.Id.tvHelp);
			if (helpMobileBtn != null)
			{
				helpMobileBtn.PaintFlags = PaintFlags.UnderlineText;

				helpMobileBtn.Click += (sender, e) =>
				{
					// The URL is read at click time, so a later change in the view model is picked
					// up. Uri here is Android.Net.Uri.
					var uri = Uri.Parse(ViewModel.HelpUrl);
					var intent = new Intent(Intent.ActionView, uri);
					StartActivity(intent);
				};
			}

			var disclaimerBtn = (TextView)FindViewById(Resource.Id.tvDisclaimer);
			if (disclaimerBtn != null)
			{
				disclaimerBtn.PaintFlags = PaintFlags.UnderlineText;

				disclaimerBtn.Click += (sender, e) =>
				{
					var uri = Uri.Parse(ViewModel.DisclaimerUrl);
					var intent = new Intent(Intent.ActionView, uri);
					StartActivity(intent);
				}; 
			}

			var termsBtn = (TextView)FindViewById(Resource.Id.tvTerms);
			if (termsBtn != null)
			{
				termsBtn.PaintFlags = PaintFlags.UnderlineText;

				termsBtn.Click += (sender, e) =>
				{
					var uri = Uri.Parse(ViewModel.TermsAndConditionsUrl);
					var intent = new Intent(Intent.ActionView, uri);
					StartActivity(intent);
				};
			}
		}
	}
}
