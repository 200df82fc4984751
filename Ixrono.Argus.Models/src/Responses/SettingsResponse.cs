/*
 * Returns app settings, a list of configurable names, and CMS settings together.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Responses
{
    public class SettingsResponse
    {
        public AppSettings AppSettings { get; set; }
        public List<string> Configurable { get; set; }
        public CmsSettings CmsSettings { get; set; }
    }
}
