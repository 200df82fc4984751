/*
 * Holds one beacon found by a scan: its name, MAC address, signal strength as RSSI and its service
 * data strings.
 */
using System.Collections.Generic;
using MvvmCross;
using Ixrono.Argus.Models;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Newtonsoft.Json;
using Acr.UserDialogs;
using Ixrono.Services.Models;

namespace Ixrono.Argus.App.Core.Services
{
    public class ScannedBeacon
    {
        public string Name { get; set; }
        public string MacAddress { get; set; }
        public int Rssi { get; set; }
        public List<string> ServiceData;
    }
}
