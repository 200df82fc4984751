/*
 * Exposes platform configuration: a TimeSpan update period, four environment URLs, app settings
 * and configuration that can be set, and Android resource identifiers as ints.
 */
using System;
using System.Collections.Generic;
using Ixrono.Argus.App.Core.Utils;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.Services.Interfaces
{
    public interface IApplicationSettings
    {
        TimeSpan UpdatePeriod { get; }
        string ProdUrl { get; }
        string TestUrl { get; }
        string StagingUrl { get; }
        string BetaUrl { get; }
        AppSettings AppSettings { get; set; }
        AppConfiguration Configuration { get; set; }
        Platform Platform { get; }
        string ApplicationName { get; }

        int AndroidNotificationIcon { get; }
        int AndroidLauncherIcon { get; }
        int CustomDialogTheme { get; }

        /// <summary>
        /// The values are typed object, so each caller must cast an icon to its concrete type.
        /// </summary>
        Dictionary<TrafficInfoType, object> TrafficInfoIcons { get; }
    }
}
