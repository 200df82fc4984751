/*
 * Lets the user pick a vehicle and logs in with it. Prepare loads the vehicles under a loading
 * dialog. Each list item gets a command bound to its own vehicle. SetVehicle then sends the user
 * on according to the login result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using Ixrono.Argus.App.Core.ChildViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class SelectVehicleViewModel : ViewModelBase
    {
        private readonly IAuthenticationService _authenticationService;
        private readonly IVehicleService _vehicleService;
        private readonly ILogRestService _logRestService;
        private List<VehicleViewModel> _source;

        public List<VehicleViewModel> Source
        {
            get => _source;
            set => this.SetProperty(() => Source, ref _source, value);
        }

        public SelectVehicleViewModel(IAuthenticationService authenticationService, IVehicleService vehicleService, ILogRestService logRestService)
        {
            _authenticationService = authenticationService;
            _vehicleService = vehicleService;
            _logRestService = logRestService;
            Title = "SelectYourVehicle".Translate();
        }

        public override async void Prepare()
        {
            base.Prepare();
            // Prepare is async void, so it returns before the load ends; Source is set later and
            // the view sees it through the property change.
            using (ShowLoadingDialog())
            {
                var vehicles = await _vehicleService.GetVehiclesAsync();
                // A null vehicle list leaves Source null. Each command captures its own x, so each
                // item logs in with its own vehicle.
                Source = vehicles?.Select(x => new VehicleViewModel{Vehicle = x, SelectVehicleCommand = new MvxAsyncCommand(()=> SetVehicle(x))}).ToList();
            }
        }

        private async Task SetVehicle(Ixrono.Argus.Models.Vehicle vehicle)
        {
            // Default result: if Login throws, the user gets the wrong-credentials message and is
            // sent back to the login screen.
            var authenticated = AuthenticationResult.WrongPasswordOrVehicle;

            using (ShowLoadingDialog())
            {
                try
                {
                    authenticated = await _authenticationService.Login(vehicle.Code);
                }
                catch (Exception e)
                {
                    _logRestService.LogError($"{e.Message} | StackTrace: {e.StackTrace}");
                }
            }

            // Runs after the loading dialog is closed, so the result message is shown without the
            // dialog over it.
            try
            {
                switch (authenticated)
                {
                    case AuthenticationResult.Ok:
                        await NavigationService.NavigateClearStack<MainViewModel>();
                        break;

                    case AuthenticationResult.Warning:
                        // Warning shows the message and then goes to the main screen. Ok goes
                        // there directly, and a wrong password or vehicle returns to login. No
                        // connection and error stay on this screen.
                        ShowError("VersionWarning", () => NavigationService.NavigateClearStack<MainViewModel>());
                        break;

                    case AuthenticationResult.WrongPasswordOrVehicle:
                        ShowError("WrongUsernamePassword", () => NavigationService.NavigateClearStack<LoginViewModel>());
                        break;

                    case AuthenticationResult.NoConnection:
                        ShowError("HasNoConnectivity");
                        break;

                    case AuthenticationResult.Error:
                        ShowError("VersionError");
                        break;

                    default:
                        ShowError("UnknownError");
                        break;
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
