/*
 * Holds the signed-in session (environment, user, vehicle, settings, control towers, eCMR
 * templates, error configuration) in fields backed by the file storage service. Each value is
 * loaded from storage on first read and written through on set. The Environment setter also copies
 * the value into the REST config, which is why CheckEnvironmentExists and SimpleLogin assign it
 * before calling the hello service. Login calls HelloAsync with a vehicle code and, on an
 * authenticated reply, saves all returned data through these setters and the application settings,
 * then maps the update flag to a result.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.ECMR;
using Ixrono.Argus.Models.Responses;

namespace Ixrono.Argus.App.Core.Services
{
    public class BasicAuthenticationService : IAuthenticationService
    {
        private readonly IHelloRestService _helloRestService;
        private readonly IFileStorageService _storageService;
     
        private readonly IRestConfig _restConfig;

        private string _environment;

        /// <summary>
        /// These two caches are static, so all instances share them, while the other caches belong
        /// to each instance.
        /// </summary>
        private static ReadOnlyUser _user;
        private static Vehicle _vehicle;
        private ControlTowerSettingsBase _generalSettings;
        private List<ControlTowerApp> _controlTowers;
        private Dictionary<Guid, EcmrTemplate> _ecmrTemplates;
        private Dictionary<string, ErrorInformation> _errorConfiguration;

        public BasicAuthenticationService(IHelloRestService helloRestService, IFileStorageService storageService, IRestConfig restConfig)
        {
            _helloRestService = helloRestService;
            _storageService = storageService;
            _restConfig = restConfig;
        }

        public string Environment
        {
            get
            {
                // Null means not loaded yet; if storage also returns null, every later read goes
                // back to storage.
                if (_environment == null)
                {
                    _environment = _storageService.RetrieveText(StorageKeys.Environment);
                    _restConfig.Environment = _environment;
                }

                return _environment;
            }
            set
            {
                _environment = value;
                _storageService.StoreText(StorageKeys.Environment, value);
                _restConfig.Environment = _environment;
            }
        }
        public ReadOnlyUser User
        {
            // Setting null stores null too, unlike the setters below, which skip storage for null.
            get => _user ?? (_user = _storageService.RetrieveObject<ReadOnlyUser>());
            set
            {
                _user = value;
                _storageService.StoreObject(value);
            }
        }

        public Vehicle Vehicle { get => _vehicle ?? (_vehicle = _storageService.RetrieveObject<Vehicle>());
            set
            {
                _vehicle = value;
                _storageService.StoreObject(value);
            } }
        public ControlTowerSettingsBase GeneralSettings {
            get
            {
                if (_generalSettings == null)
                {
                    _generalSettings = _storageService.RetrieveObject<ControlTowerSettingsBase>();
                }

                // The fallback default is not cached, so each read without stored settings returns
                // a new object and changes made to it are lost.
                return _generalSettings ?? new ControlTowerSettingsBase();
            }
            set
            {
                _generalSettings = value;
                // Assigning null only clears the memory copy, so the next read reloads the
                // previously stored settings.
                if (_generalSettings != null)
                {
                    _storageService.StoreObject(value);
                }
            } }
        public List<ControlTowerApp> ControlTowers { get => _controlTowers ?? (_controlTowers = _storageService.RetrieveObject<List<ControlTowerApp>>());
            set
            {
                _controlTowers = value;
                // Same null rule as GeneralSettings: a null value leaves the stored list in place
                // to be reloaded on the next read.
                if (_controlTowers != null)
                {
                    _storageService.StoreObject(value);
                }
            } }
        public Dictionary<Guid, EcmrTemplate> EcmrTemplates { get => _ecmrTemplates ?? (_ecmrTemplates = _storageService.RetrieveObject<Dictionary<Guid, EcmrTemplate>>());
            set
            {
                _ecmrTemplates = value;
                if (_ecmrTemplates != null)
                {
                    _storageService.StoreObject(value);
                }
            } }
        public Dictionary<string, ErrorInformation> ErrorConfiguration { get => _errorConfiguration ?? (_errorConfiguration = _storageService.RetrieveObject<Dictionary<string, ErrorInformation>>());
            set
            {
                _errorConfiguration = value;
                if (_errorConfiguration != null)
                {
                    _storageService.StoreObject(value);
                }
            } }

        /// <summary>
        /// Returns the hello service's answer for the environment that was just stored and pushed
        /// into the REST config.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> CheckEnvironmentExists(string environment)
        {
            Environment = environment;
            return await _helloRestService.HiAsync();
        }
        public async System.Threading.Tasks.Task<bool> SimpleLogin(string environment, string username, string password)
        {
            Environment = environment;
            return await _helloRestService.SimpleHelloAsync(username, password);
        }
        public async System.Threading.Tasks.Task<AuthenticationResult> Login(string vehicleCode)
        {
            var helloResponse = await _helloRestService.HelloAsync(vehicleCode);

            // A null reply is treated as no connection, while a non-null but unauthenticated reply
            // means bad credentials.
            if (helloResponse != null)
            {
                if (helloResponse.IsAuthenticated)
                {
                    // The round-trip "O" format keeps the full local timestamp with its offset so
                    // it can be parsed back exactly.
                    _storageService.StoreText(StorageKeys.LastUpdated, $"{DateTime.Now:O}");
                    User = helloResponse.User;
                    Vehicle = helloResponse.Vehicle;
                    // The fallback ensures a non-null value, so the stored settings are always
                    // replaced rather than left stale by the setter's null check.
                    GeneralSettings = helloResponse.ControlTowerSettings ?? new ControlTowerSettingsBase();
                    ControlTowers = helloResponse.ControlTowers;
                    ErrorConfiguration = helloResponse.ErrorConfiguration;
                    EcmrTemplates = helloResponse.EcmrTemplates;
                    // Application settings are resolved from the MvvmCross container at this point
                    // rather than injected through the constructor.
                    Mvx.IoCProvider.Resolve<IApplicationSettings>().AppSettings = helloResponse.AppSettings;
                    Mvx.IoCProvider.Resolve<IApplicationSettings>().Configuration = helloResponse.AppConfiguration;
                    _storageService.StoreObject(helloResponse.Translations, null, true);
                    // All data is already saved before this check, so even a Blocking result
                    // leaves the session stored. Warning maps to Warning, Blocking to Error, and
                    // any other value falls through to Ok.
                    switch (helloResponse.ShouldUpdate)
                    {
                        case Ixrono.Argus.Models.Enums.ShouldUpdate.Warning:
                            return AuthenticationResult.Warning;
                        case Ixrono.Argus.Models.Enums.ShouldUpdate.Blocking:
                            return AuthenticationResult.Error;
                    }

                    return AuthenticationResult.Ok;
                }

                return AuthenticationResult.WrongPasswordOrVehicle;
            }
            // no connection
            return AuthenticationResult.NoConnection;
        }
    }
}
