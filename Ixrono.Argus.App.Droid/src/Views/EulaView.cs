/*
 * Shows the licence agreement in a web view and handles its acceptance. A bound SelectedLanguage
 * property loads the matching local HTML file whenever the view model's language changes. Tapping
 * the underlined disclaimer opens the view model's disclaimer link in another app, and tapping
 * accept asks the app-info plugin for location permission. Whatever permission result then
 * arrives, the plugin interprets it, the view model is told whether it was denied, and its accept
 * command runs.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Droid.Views
{
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class EulaView : CompatViewBase<EulaViewModel>
    {
        private Language _selectedLanguage;

        public EulaView() : base(Resource.Layout.EulaView)
        {
        }

        public Language SelectedLanguage
        {
            get => _selectedLanguage;
            set
            {
                // Reloading is skipped when the same language is set again.
                if (_selectedLanguage == value)
                    return;

                _selectedLanguage = value;

                // The web view is looked up on each change; if it is not found nothing loads, but
                // the field above is already updated, so setting the same language again will not
                // retry.
                var webView = FindViewById<WebView>(Resource.Id.EulaViewContent);

                // A null language or empty id falls back to the English licence file.
                webView?.LoadUrl("file:///android_asset/Licenses/EULA_" + (value?.Id.EmptyAsNull() ?? "en") + ".html");
            }
        }
        
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (FindViewById<TextView>(Resource.Id.EulaViewDisclaimerText) is TextView disclaimerText)
            {
                // Assigning PaintFlags replaces any existing paint flags with underline alone.
                disclaimerText.PaintFlags = PaintFlags.UnderlineText;

                disclaimerText.Click += (sender, e) =>
                {
                    // The link is read when the text is tapped, so the view model's current value
                    // is used.
                    var uri = Android.Net.Uri.Parse(ViewModel.DisclaimerUrl);

                    var intent = new Intent(Intent.ActionView, uri);
                    StartActivity(intent);
                };
            }

            if (FindViewById<Button>(Resource.Id.EulaViewAccept) is Button button)
            {
                button.Click += (sender, e) => 
                {
                    // Acceptance is completed after the permission result, not here.
                    Mvx.IoCProvider.Resolve<IAppInfoPlugin>().RequestPermission(Ixrono.Argus.App.Plugins.Permission.Location);
                };
            }
        }

        protected override void DoBind()
        {
            base.DoBind();
            
            using var set = this.CreateBindingSet<EulaView, EulaViewModel>();
            // Each language change in the view model reaches the setter above, so an id of fr
            // loads EULA_fr.html.
            set.Bind(this).For(v => v.SelectedLanguage).To(vm => vm.SelectedLanguage);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            // Despite its name, the result of GetGrantedPermissions is passed on as the denied
            // list.
            var deniedPermissions = GetGrantedPermissions(permissions, grantResults);

            var permission = Mvx.IoCProvider.Resolve<IAppInfoPlugin>().PermissionsReceived(deniedPermissions, requestCode);

            // Acceptance proceeds whether or not location was granted; the view model is told
            // which.
            ViewModel.PermissionsDenied = !permission.IsGranted;
            
            ViewModel.AcceptCommand.Execute();
        }
    }
}
