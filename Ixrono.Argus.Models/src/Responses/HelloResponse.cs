/*
 * Bundles authentication state, update state, vehicle and user, settings overall and per control
 * tower, translations, error configuration, app configuration and eCMR templates into one
 * response.
 */
using System;
using System.Collections.Generic;
using Ixrono.Argus.Models.Enums;
using Ixrono.Argus.Models.ECMR;

namespace Ixrono.Argus.Models.Responses
{
    public class HelloResponse
    {
        /// <summary>
        /// Indicates whether the given credentials in the API access are authenticated or not.
        /// </summary>
        public bool IsAuthenticated { get; set; }
        public ShouldUpdate ShouldUpdate { get; set; }
        public Vehicle Vehicle { get; set; }
        public ReadOnlyUser User { get; set; }
        public AppSettings AppSettings { get; set; }
        public ControlTowerSettingsBase ControlTowerSettings { get; set; }
        public List<ControlTowerApp> ControlTowers { get; set; }
        /// <summary>
        /// Keyed by control tower Guid; this map is separate from the single ControlTowerSettings
        /// value above.
        /// </summary>
        public Dictionary<Guid, ControlTowerSettings> SettingsByControlTower { get; set; }
        public Translations Translations { get; set; }
        /// <summary>
        /// Error information looked up by string key.
        /// </summary>
        public Dictionary<string, ErrorInformation> ErrorConfiguration { get; set; }
        public AppConfiguration AppConfiguration { get; set; }
        /// <summary>
        /// Keyed by Guid, the same type as EcmrTemplate.Id.
        /// </summary>
        public Dictionary<Guid, EcmrTemplate> EcmrTemplates { get; set; }
    }
}
