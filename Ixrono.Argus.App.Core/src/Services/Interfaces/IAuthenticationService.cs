/*
 * Holds the signed-in session state and the calls that set it up. The state covers the user, the
 * vehicle, the settings and the control towers. It also holds Ecmr templates keyed by Guid and
 * error information keyed by string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.ECMR;

namespace Ixrono.Argus.App.Core.Services.Interfaces
{
    public interface IAuthenticationService
    {
        string Environment { get; set; }
        ReadOnlyUser User { get; set; }
        Vehicle Vehicle { get; set; }
        ControlTowerSettingsBase GeneralSettings { get; set; }
        List<ControlTowerApp> ControlTowers { get; set; }
        Dictionary<Guid, EcmrTemplate> EcmrTemplates { get; set; }
        Dictionary<string,  ErrorInformation> ErrorConfiguration { get; set; }
        Task<bool> CheckEnvironmentExists(string environment);
        /// <summary>
        /// SimpleLogin takes an environment and credentials. Login takes only a vehicle code and
        /// returns an AuthenticationResult.
        /// </summary>
        Task<bool> SimpleLogin(string environment, string username, string password);
        Task<AuthenticationResult> Login(string vehicleCode);
    }
}
