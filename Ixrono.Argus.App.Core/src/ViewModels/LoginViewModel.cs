/*
 * Collects the environment, username and password and signs the user in when LoginCommand runs.
 * Prepare fills in the environment and the last user's name from AuthenticationService.
 * Authenticate checks, in order, the storage permission, the location permission, the three fields
 * and connectivity. It then checks that the environment exists and logs in under a loading dialog,
 * maps each outcome to one error key, and on success clears the password and moves to vehicle
 * selection.
 */
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Plugins;
using Newtonsoft.Json;
using Ixrono.Argus.App.Core.Services;
using MvvmCross;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class LoginViewModel : ViewModelBase
    {
        private readonly IConnectivityPlugin _connectivity;
        private readonly ILogRestService _logRestService;
        private string _password;
        private string _username;
        private string _environment;

        public LoginViewModel(IConnectivityPlugin connectivity, ILogRestService logRestService)
        {
            _connectivity = connectivity;
            _logRestService = logRestService;
            LoginCommand = new MvxCommand(Authenticate);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value);
        }

        public string Environment
        {
            get => _environment;
            set => SetProperty(ref _environment, value);
        }

        public IMvxCommand LoginCommand { get; private set; }

        public override void Prepare()
        {
            base.Prepare();

            Environment = AuthenticationService.Environment;
            var user = AuthenticationService.User;
            // With no stored user, Username stays as it is, normally empty, and the user types it.
            if (user != null)
                Username = user.Username;
        }

        public override Task Initialize()
        {
            return base.Initialize();
        }

        public override async Task<bool> OnBackPressed()
        {
            // Completes with true on every call and does nothing else.
            return await Task.FromResult(true);
        }

        /// <summary>
        /// Each check shows one error key and returns, so the user sees only the first check that
        /// fails. Because the method is async void, callers cannot await it.
        /// </summary>
        private async void Authenticate()
        {
            // Check permissions
            var appInfoPlugin = Mvx.IoCProvider.Resolve<IAppInfoPlugin>();
            // Each permission is requested only when missing, and a denial stops the login before
            // any field is checked.
            if (!appInfoPlugin.HasPermission(Permission.Storage))
            {
                if (!await appInfoPlugin.RequestAndWaitForPermission(Permission.Storage))
                {
                    ShowError("AccessDeniedStorage");
                    return;
                }
            }

            if (!appInfoPlugin.HasPermission(Permission.Location))
            {
                if (!await appInfoPlugin.RequestAndWaitForPermission(Permission.Location))
                {
                    ShowError("AccessDeniedLocation");
                    return;
                }
            }

            // Check credentials are filled in
            if (string.IsNullOrWhiteSpace(Environment))
            {
                ShowError("EmptyEnvironment");
                return;
            }

            if (string.IsNullOrWhiteSpace(Username))
            {
                ShowError("UsernameNotFilledIn");
                return;
            }

            if (string.IsNullOrWhiteSpace(Password))
            {
                ShowError("PasswordNotFilledIn");
                return;
            }

            if (!_connectivity.IsConnected)
            {
                ShowError("HasNoConnectivity");
                return;
            }

            // The outcomes are recorded inside the dialog scope and acted on after it, so no error
            // is shown while the loading dialog is still open.
            var exists = false;
            var authenticated = false;
            var fatalError = false;
            using (ShowLoadingDialog())
            {
                try
                {
                    exists = await AuthenticationService.CheckEnvironmentExists(Environment);
                    // SimpleLogin is called only for an environment that exists, so an unknown
                    // environment leaves authenticated false but is reported through exists first.
                    if (exists)
                        authenticated = await AuthenticationService.SimpleLogin(Environment, Username, Password);
                }
                catch (System.Exception e)
                {
                    // The message and stack trace are sent through the log service before the
                    // failure is reported to the user.
                    await _logRestService.LogError("Failure during login: " + e.Message + " | StackTrace: " + e.StackTrace);
                    fatalError = true;
                }
            }

            if (fatalError)
            {
                // Any exception during the lookup or the login is shown as a connectivity problem,
                // whatever its cause.
                ShowError("HasNoConnectivity");
                return;
            }
            
            if (!exists)
            {
                ShowError("UnknownEnvironment");
                return;
            }

            if (!authenticated)
            {
                ShowError("WrongUsernamePassword");
                return;
            }

            // The password is cleared only on success, so after a failed attempt it stays filled
            // in for a retry.
            Password = null;

            await NavigationService.Navigate<SelectVehicleViewModel>();
        }
    }
}
