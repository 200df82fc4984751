/*
 * Scans for Bluetooth LE beacons while the user has active tours, links each beacon to a tour
 * activity and its shipment references, and uploads the results as beacon reports. Start launches
 * two background loops that share state through this instance: one scans and stores reports, and
 * the other reads the stored reports, sends them and removes those the server accepted. GPS
 * updates switch the service between walking and driving, which picks the RSSI threshold and scan
 * period of each control tower. Both loops run until Stop clears their flags, or until the sending
 * loop sees the adapter become unavailable.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MvvmCross;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.Utils;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.IoT.Models.Beacons;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;
using BeaconData = Ixrono.Argus.IoT.Models.Beacons.BeaconData;

namespace Ixrono.Argus.App.Core.Services
{
    public class BLEService : IBLEService
    {
        /// <summary>
        /// The update service is resolved on first use from the container rather than injected, and
        /// the instance is shared by every BLEService.
        /// </summary>
        private static readonly Lazy<IUpdateService> LazyUpdateService = new Lazy<IUpdateService>(() => Mvx.IoCProvider.Resolve<IUpdateService>());

        private readonly IApplicationSettings _applicationSettings;
        private readonly IAuthenticationService _authenticationService;
        private readonly IBluetoothLE _bluetoothLE;
        private readonly IFileStorageService _storageService;
        private readonly IBeaconRestService _beaconRestService;
        private readonly ILogRestService _logRestService;
        
        private IUpdateService UpdateService => LazyUpdateService.Value;
        
        private bool _scanning;
        private Location _lastLocation;
        /// <summary>
        /// Maps a beacon name to its tour associations; an entry is added the first time a name
        /// passes a tower's filter and is never replaced or removed, so the activity chosen on
        /// first sighting sticks for the service's lifetime.
        /// </summary>
        private readonly Dictionary<string, List<BeaconAssociation>> _beaconAssociations = new Dictionary<string, List<BeaconAssociation>>();
        private bool _sendingReports;
        private readonly object _beaconReportLocker = new object();
        /// <summary>
        /// Filled by the DeviceDiscovered handler during a scan and replaced with a new list at the
        /// start of each scan pass.
        /// </summary>
        private List<ScannedBeacon> _discoveredBeacons = new List<ScannedBeacon>();
        /// <summary>
        /// True selects the "at stop" RSSI threshold and scan period, false the driving ones.
        /// </summary>
        private bool _walking = true;
        /// <summary>
        /// Time the current run of slow GPS updates began; null while driving.
        /// </summary>
        private DateTime? _walkSpeedDetection = DateTime.Now;

        /// <summary>
        /// Seconds between passes of the report sending loop.
        /// </summary>
        private int _sendingBeaconReportsInSeconds = 60;

        public BLEService(
            IApplicationSettings applicationSettings,
            IAuthenticationService authenticationService,
            IBluetoothLE bluetoothLE,
            IFileStorageService storageService,
            IBeaconRestService beaconRestService,
            ILogRestService logRestService)
        {
            _applicationSettings = applicationSettings;
            _authenticationService = authenticationService;
            _bluetoothLE = bluetoothLE;
            _storageService = storageService;
            _beaconRestService = beaconRestService;
            _logRestService = logRestService;
        }

        /// <summary>
        /// A fix above MaximumWalkingSpeed switches to driving at once and clears the timer. Slower
        /// fixes start the timer if it is not running and switch back to walking only once it is
        /// older than TimeDelayInSecondsBeforeWalkingRecognition. For example, with a 30 second
        /// delay, slow fixes at 0 s and 20 s keep driving, and one at 31 s sets walking.
        /// </summary>
        public void GpsUpdate(Location location)
        {
            _lastLocation = location;

            if (location.Speed > _applicationSettings.Configuration.MaximumWalkingSpeed)
            {
                _walking = false;
                _walkSpeedDetection = null;
            }
            else
            {
                _walkSpeedDetection ??= DateTime.Now;
                if (DateTime.Now.Subtract(_walkSpeedDetection.Value).TotalSeconds >
                    _applicationSettings.Configuration.TimeDelayInSecondsBeforeWalkingRecognition)
                {
                    _walking = true;
                }
            }
        }
        
        /// <summary>
        /// Returns true as soon as one tour's control tower has BleEnabled true; a tower that is
        /// not found or has null settings does not count.
        /// </summary>
        public bool IsBluetoothRequired(List<Tour> tours)
        {
            // Check if any tour requires Bluetooth
            foreach (var tour in tours)
            {
                var bleEnabled = _authenticationService.ControlTowers.FirstOrDefault(x => x.Id == tour.ControlTowerId)?.Settings?.BleEnabled;
                if (bleEnabled == true)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Polls every 100 ms until the adapter state leaves Unknown, then reports whether it is
        /// On.
        /// </summary>
        public async Task<bool> IsBluetoothEnabled()
        {
            var bluetoothLe = Mvx.IoCProvider.Resolve<IBluetoothLE>();
            while (bluetoothLe.State == Plugin.BLE.Abstractions.Contracts.BluetoothState.Unknown)
            {
                await Task.Delay(100);
            }

            return bluetoothLe.State == Plugin.BLE.Abstractions.Contracts.BluetoothState.On;
        }

        /// <summary>
        /// Nothing happens without the Bluetooth permission.
        /// </summary>
        public async Task Start()
        {
            if (!Mvx.IoCProvider.Resolve<IAppInfoPlugin>().HasPermission(Permission.Bluetooth))
                return;

            await StartScanning();
        }

        /// <summary>
        /// The flag is set before the first await, so a second call made while this one waits for
        /// the adapter returns at once.
        /// </summary>
        private async Task StartScanning()
        {
            if (_scanning)
                return;

            _scanning = true;

            while (_bluetoothLE.State == Plugin.BLE.Abstractions.Contracts.BluetoothState.Unknown)
            {
                await Task.Delay(100);
            }

            // Clearing the flag here lets a later Start try again when Bluetooth is turned on.
            if (_bluetoothLE.State != Plugin.BLE.Abstractions.Contracts.BluetoothState.On)
            {
                _scanning = false;
                return;
            }
            
            // Both loops are started without awaiting, so Start completes once they are launched.
            Task.Run(ProcessBeaconReports);
            Task.Run(StartSendingBeaconReports);
        }

        /// <summary>
        /// Gets the active tours and, if there are none, asks again with true as the argument. Only
        /// towers with BLE enabled, a non-empty BleFilter and at least one of these tours are
        /// returned; a null tour result becomes an empty list.
        /// </summary>
        private async Task<(List<ControlTowerApp> controlTowers,
            List<Tour> tours)> GetActiveControlTowersAndTours()
        {
            var tours = (await UpdateService.GetToursAsync())?.Where(x => x.Status == Status.Active).ToList();
            if (tours == null)
                tours = new List<Tour>();

            if (tours.None())
            {
                tours = (await UpdateService.GetToursAsync(true))?.Where(x => x.Status == Status.Active).ToList();
                if (tours == null)
                    tours = new List<Tour>();
            }

            var controlTowerIds = tours.Select(e => e.ControlTowerId);

            var controlTowers = _authenticationService.ControlTowers.Where(e => e.Settings.BleEnabled
                                                                                && controlTowerIds.Contains(e.Id)
                                                                                && !String.IsNullOrEmpty(e.Settings.BleFilter)).ToList();

            return (controlTowers, tours);
        }

        /// <summary>
        /// Each pass fetches towers and tours, scans, turns matching beacons into one report per
        /// tour and hands the reports to the update service, then waits the scan period before the
        /// next pass.
        /// </summary>
        private async Task ProcessBeaconReports()
        {
            _bluetoothLE.Adapter.ScanMode = Plugin.BLE.Abstractions.Contracts.ScanMode.LowLatency;

            // Removing before adding keeps a single subscription when this loop is started again
            // after a Stop.
            var adapter = Mvx.IoCProvider.Resolve<IAdapter>();
            
            // Use well-defined C# event handler instead of anonymous function
            // Anonymous functions are not unsubscribable which would lead to memory leaks
            adapter.DeviceDiscovered -= Adapter_DeviceDiscovered;
            adapter.DeviceDiscovered += Adapter_DeviceDiscovered;
            
            while (_scanning)
            {
                // Loop the action indefinately, when an action is succesfull, continue looping
                // However, every time we perform a (scanning) action we are taking up battery...

                var (controlTowers, tours) = await GetActiveControlTowersAndTours();
                // With nothing to report, the loop checks again after one minute.
                if (controlTowers.None() || tours.None())
                {
                    // No tours need active beacons
                    await Task.Delay(1000 * 60);
                    continue;
                }

                // Clear discovered beacons, will be renewed in the next iteration
                _discoveredBeacons = new List<ScannedBeacon>();

                // Devices found while scanning arrive through Adapter_DeviceDiscovered and are
                // appended to _discoveredBeacons.
                await adapter.StartScanningForDevicesAsync();

                // Handle the current active beacons and zero scan period of those devices
                var beaconReports = new List<BeaconReport>();
                foreach (var controlTower in controlTowers)
                {
                    // Walking uses the "at stop" threshold; a null threshold lets every beacon
                    // through, otherwise the RSSI must be strictly greater.
                    var minimumRssi = _walking ? controlTower.Settings.BleRssiMinimumRangeAtStop : controlTower.Settings.BleRssiMinimumRangeDriving;
                    var tourIds = tours.Where(e => e.ControlTowerId == controlTower.Id).Select(e => e.Id).ToList();
                    var toursWithBeacons = new List<Tour>(tourIds.Count);
                    foreach (var tourId in tourIds)
                    {
                        // Each tour is loaded again by id so its activities are available for
                        // associations and reports.
                        toursWithBeacons.Add(await UpdateService.GetTourAsync(tourId));
                    }

                    // The beacon name must match the tower's BleFilter regular expression.
                    var beacons = _discoveredBeacons.Where(e => Regex.IsMatch(e.Name, controlTower.Settings.BleFilter)
                                                                && (!minimumRssi.HasValue
                                                                    || e.Rssi > minimumRssi.Value));
                    
                    foreach (var beacon in beacons)
                    {
                        // Associations are built once per beacon name, one for each of this
                        // tower's tours, with the activity from DetermineActiveActivityForBeacon
                        // and its non-empty shipment references.
                        if (!_beaconAssociations.TryGetValue(beacon.Name, out var beaconAssociations))
                        {
                            beaconAssociations = new List<BeaconAssociation>();
                            foreach (var tour in toursWithBeacons)
                            {
                                // Determine active activity based on some criteria
                                var activeActivity = DetermineActiveActivityForBeacon(tour);

                                beaconAssociations.Add(new BeaconAssociation
                                {
                                    Beacon = beacon,
                                    Tour = tour,
                                    Activity = activeActivity,
                                    ShipmentReferences = activeActivity != null
                                        ? ((PlanningActivity)activeActivity).Shipments.Where(e => !String.IsNullOrEmpty(e.Reference)).Select(e => e.Reference).ToList()
                                        : null
                                });
                            }
                            _beaconAssociations.Add(beacon.Name, beaconAssociations);
                        }

                        //If tour is in the report, add the scanned beacon to it, otherwise create 
                        foreach (var tour in toursWithBeacons)
                        {
                            // Reports are keyed by TourId within this pass, so every beacon seen
                            // for a tour ends up in one report.
                            var beaconReport = beaconReports.FirstOrDefault(e => e.Tour.TourId == tour.TourId);

                            var reportBeacon = ConvertToReportBeacon(beacon, tour);
                            if (beaconReport == null)
                            {
                                beaconReport = new BeaconReport
                                {
                                    Id = Guid.NewGuid().ToString(),
                                    ShipperCode = controlTower.ShipperCode,
                                    CarrierCode = controlTower.CarrierCode,
                                    Beacons = new List<BeaconData> { reportBeacon},
                                    // Without a GPS fix yet, the report goes out without a location.
                                    Location = _lastLocation == null ? null : new BeaconLocation
                                    {
                                        Bearing = (int)_lastLocation.Bearing,
                                        Latitude = (decimal)_lastLocation.Latitude,
                                        Longitude = (decimal)_lastLocation.Longitude,
                                        Speed = (int)_lastLocation.Speed,
                                    },
                                    Tour = new BeaconTour
                                    {
                                        Id = tour.Id,
                                        TourId = tour.TourId,
                                        NextActivityId = GetNextActivityFromTour(tour)
                                    },
                                    User = new BeaconUser
                                    {
                                        Username = _authenticationService.User.Username
                                    },
                                    Vehicle = new BeaconVehicle
                                    {
                                        Code = _authenticationService.Vehicle.Code,
                                        LicensePlate = _authenticationService.Vehicle.LicensePlate
                                    },
                                    Timestamp = DateTime.Now,
                                };
                                beaconReports.Add(beaconReport);
                            }
                            else
                            {
                                // Report contains the tour, merge beacon if exists, otherwise add.
                                var existingBeacon = beaconReport.Beacons.FirstOrDefault(x => x.Name == reportBeacon.Name);
                                // When the same beacon name is seen more than once, only service
                                // data entries not already present are added to the first entry.
                                if (existingBeacon != null)
                                {
                                    foreach (var data in reportBeacon.ServiceData.Where(data =>
                                        !existingBeacon.ServiceData.Contains(data)))
                                    {
                                        existingBeacon.ServiceData.Add(data);
                                    }
                                }
                                else
                                {
                                    beaconReport.Beacons.Add(reportBeacon);
                                }
                            }
                        }
                    }
                }

                // Reports from this pass are handed over under the same lock that the sending loop
                // uses to read and remove them.
                UpdateBeaconReports(beaconReports);

                // delay before we start scanning again to reuse resources
                int discoveryTime;
                // The wait is the smallest positive scan period among the towers, but never under
                // 60 seconds. For example, periods of 30 and 90 give max(30, 60) = 60 seconds;
                // periods of 120 and 0 give 120; when no tower has a positive period the wait is
                // 60.
                if (_walking)
                {
                    discoveryTime = Math.Max(controlTowers.Any(e => e.Settings.BleScanPeriodInSecondsAtStop > 0)
                        ? controlTowers
                            .Where(e => e.Settings.BleScanPeriodInSecondsAtStop > 0)
                            .Min(e => e.Settings.BleScanPeriodInSecondsAtStop)
                        : 60, 60);
                }
                else
                {
                    discoveryTime = Math.Max(controlTowers.Any(e => e.Settings.BleScanPeriodInSecondsDriving > 0)
                        ? controlTowers
                            .Where(e => e.Settings.BleScanPeriodInSecondsDriving > 0)
                            .Min(e => e.Settings.BleScanPeriodInSecondsDriving)
                        : 60, 60);
                }

                await Task.Delay(discoveryTime * 1000);
            }

            // Runs only after Stop or an unavailable adapter ends the loop, so discovery events
            // stop adding beacons.
            adapter.DeviceDiscovered -= Adapter_DeviceDiscovered;
        }

        /// <summary>
        /// Runs until _sendingReports is cleared; each pass sends all stored reports and removes
        /// them from storage only when the send returns true, so failed reports are sent again on
        /// the next pass.
        /// </summary>
        private async Task StartSendingBeaconReports()
        { 
            if (_sendingReports)
                return;

            _sendingReports = true;

            while (_sendingReports)
            {
                // Once the adapter is unavailable both flags are cleared, so this pass still sends
                // what is stored, then both loops exit and a later Start begins them again.
                if (_bluetoothLE.State == Plugin.BLE.Abstractions.Contracts.BluetoothState.Unavailable)
                {
                    // Stop the sending of reports and let the main loop retry when the device is enabled again
                    _sendingReports = false;
                    _scanning = false;
                }

                List<BeaconReport> beaconReports;
                lock (_beaconReportLocker)
                {
                    // Reads the stored list under the lock shared with UpdateBeaconReports and
                    // RemoveBeaconReports.
                    beaconReports = _storageService.RetrieveObject<List<BeaconReport>>(StorageKeys.BeaconReports, enableCaching: true)?.ToList();
                }

                // Send out the beacon report
                if (await SendBeaconReports(beaconReports))
                {
                    RemoveBeaconReports(beaconReports);
                }
                
                await Task.Delay(1000 * _sendingBeaconReportsInSeconds);
            }
        }

        /// <summary>
        /// Returns false for a null or empty list and when the call throws; the exception is logged
        /// and the reports stay stored.
        /// </summary>
        private async Task<bool> SendBeaconReports(List<BeaconReport> beaconReports)
        {
            try
            {
                if (beaconReports == null || beaconReports.Count == 0)
                    return false;

                return await _beaconRestService.SaveBeaconReports(beaconReports);
            }
            catch (Exception e)
            {
                // Continue with the rest of the logic, but log the exception
                await _logRestService.LogError($"Send beacons gives an exception {e.Message} - {e.InnerException}");
                return false;
            }
        }

        /// <summary>
        /// Picks the activity after the last done one. For activities [Done, Done, Open] the last
        /// done is at index 1, so the id at index 2 is returned. With none done the first is
        /// returned, with all done the last, and for [Open, Done] the last done activity itself.
        /// </summary>
        private static string GetNextActivityFromTour(Tour tour)
        {
            // No activities, no next activity
            if (!tour.Activities.Any())
                return null;

            // No done activities, the first one is next
            if (tour.Activities.All(e => e.Status != ActivityStatus.Done))
                return ((PlanningActivity)tour.Activities.First()).ActivityId;

            // Only done left
            if (tour.Activities.All(e => e.Status == ActivityStatus.Done))
                return ((PlanningActivity)tour.Activities.Last()).ActivityId;

            // Last done activity
            var lastDone = tour.Activities.Last(e => e.Status == ActivityStatus.Done);
            var index = tour.Activities.IndexOf(lastDone);
            if (index == tour.Activities.Count - 1)
            {
                // If last done = last in tour, next activity becomes the last as best guess.
                return ((PlanningActivity)lastDone).ActivityId;
            }

            return ((PlanningActivity)tour.Activities[index + 1]).ActivityId;
        }

        /// <summary>
        /// Uses the association stored for this beacon name and tour; without one, the activity id
        /// and shipment references are null.
        /// </summary>
        private BeaconData ConvertToReportBeacon(ScannedBeacon beacon, Tour tour)
        {
            _beaconAssociations.TryGetValue(beacon.Name, out var beaconAssociations);
            var beaconAssociation = beaconAssociations?.FirstOrDefault(e => e.Tour.TourId == tour.TourId);

            // ServiceData refers to the scanned beacon's list itself, so merging service data in
            // the report also adds to that list.
            var reportBeacon = new BeaconData
            {
                MacAddress = beacon.MacAddress,
                Name = beacon.Name,
                Rssi = beacon.Rssi,
                ServiceData = beacon.ServiceData,
                ActivityId = beaconAssociation?.Activity?.ActivityId,
                ShipmentReferences = beaconAssociation?.ShipmentReferences
            };

            return reportBeacon;
        }

        /// <summary>
        /// Both loops notice the cleared flags only after their current delay ends.
        /// </summary>
        public void Stop()
        {
            _scanning = false;
            _sendingReports = false;
        }

        /// <summary>
        /// Devices without a name are ignored. Each scanned beacon holds one service data entry:
        /// the hex of the first service data advertisement record, or null when there is none.
        /// </summary>
        private void Adapter_DeviceDiscovered(object sender, DeviceEventArgs deviceEventArgs)
        {
            var device = deviceEventArgs.Device;
            if (device.Name.IsEmpty())
                return;

            var scannedBeacon = new ScannedBeacon
            {
                Name = device.Name,
                ServiceData = new List<string>
                {
                    ToHex(device.AdvertisementRecords.FirstOrDefault(e => e.Type == Plugin.BLE.Abstractions.AdvertisementRecordType.ServiceData)?.Data)
                },
                Rssi = device.Rssi
            };
            _discoveredBeacons.Add(scannedBeacon);

            // On Android devices the `Id` of a bluetooth device is not the real mac address
            // https://stackoverflow.com/questions/36899672/how-to-get-mac-address-of-a-ble-device-in-xamarin-forms-which-have-common-code-i
            if (_applicationSettings.Platform == Platform.Android)
            {
                // Takes the last dash-separated part of the device Id and inserts a colon before
                // every even position after the first. For example, an Id ending in
                // "-a1b2c3d4e5f6" gives "A1:B2:C3:D4:E5:F6".
                var bluetoothMacAddress = device.Id.ToString().Split('-').Last().ToUpper();
                var mac = new StringBuilder();
                for (int i = 0; i < bluetoothMacAddress.Length; i++)
                {
                    if (i != 0 && (i < bluetoothMacAddress.Length) && (i % 2 == 0))
                    {
                        mac.Append(":");
                    }

                    mac.Append(bluetoothMacAddress[i]);
                }

                scannedBeacon.MacAddress = mac.ToString();
            }
        }

        /// <summary>
        /// BitConverter yields "0A-1B", and removing the dashes gives "0A1B"; null or empty data
        /// gives null.
        /// </summary>
        private static string ToHex(byte[] data)
        {
            if (data == null || data.Length == 0)
                return null;
            return BitConverter.ToString(data).Replace("-", "");
        }

        /// <summary>
        /// Choice order: the first Busy activity; then, with a GPS fix, the nearest activity that
        /// is not done and is closer than DistanceForNearbyActivities; then the activity after the
        /// last done one; then the first activity if none is done; and the last activity when all
        /// are done.
        /// </summary>
        private Activity DetermineActiveActivityForBeacon(Tour tour)
        {
            if (!tour.Activities.Any())
                return null;

            // Is there an active activity?
            var activeActivity = tour.Activities
                .FirstOrDefault(e => e.Status == ActivityStatus.Busy);
            if (activeActivity != null)
                return activeActivity;

            // Was there a location obtained?
            if (_lastLocation != null)
            {
                // Select near activity
                activeActivity = tour.Activities
                    .Where(e => e.Status != ActivityStatus.Done)
                    .Where(e => DistanceTo(_lastLocation.Latitude, _lastLocation.Longitude, e.Address.Latitude, e.Address.Longitude)
                                < _applicationSettings.Configuration.DistanceForNearbyActivities)
                    .OrderBy(e => DistanceTo(_lastLocation.Latitude, _lastLocation.Longitude, e.Address.Latitude, e.Address.Longitude))
                    .FirstOrDefault();
            }

            if (activeActivity != null)
                return activeActivity;

            if (tour.Activities.Any(e => e.Status != ActivityStatus.Done))
            {
                // Determine activity based on the done-ones
                var activities = tour.Activities.ToList();
                var lastDoneActivity = activities.LastOrDefault(e => e.Status == ActivityStatus.Done);
                if (lastDoneActivity != null)
                {
                    var doneActivityIndex = activities.IndexOf(lastDoneActivity);
                    // When the last done activity is also the last in the tour, the last activity
                    // that is not done is taken instead of the next one.
                    if (doneActivityIndex == activities.Count - 1)
                    {
                        // Last done activity in tour, forgot to clear beacons. Assume it's the last one to be done.
                        activeActivity = activities.Last(e => e.Status != ActivityStatus.Done);
                    }
                    else
                    {
                        // Take the next activity
                        activeActivity = activities[doneActivityIndex + 1];
                    }
                }
                else
                {
                    activeActivity = tour.Activities.FirstOrDefault();
                }
            }
            else
            {
                // No more undone activities? Resume last.
                activeActivity = tour.Activities.Last();
            }

            return activeActivity;
        }

        /// <summary>
        /// Spherical law of cosines: the central angle in degrees is multiplied by 60 nautical
        /// miles per degree, then by 1.1515 to get statute miles and 1.609344 to get kilometres.
        /// </summary>
        private static double DistanceTo(double lat1, double lon1, double lat2, double lon2)
        {
            var rlat1 = Math.PI * lat1 / 180;
            var rlat2 = Math.PI * lat2 / 180;
            var theta = lon1 - lon2;
            var rtheta = Math.PI * theta / 180;
            var dist = Math.Acos(Math.Sin(rlat1) * Math.Sin(rlat2) +
                                 Math.Cos(rlat1) * Math.Cos(rlat2) * 
                                 Math.Cos(rtheta)) * 180 / Math.PI * 60 * 1.1515 * 1.609344;
            return dist;
        }

        /// <summary>
        /// The update service receives this pass's reports under the lock, so the sending loop
        /// never reads storage halfway through a change.
        /// </summary>
        private void UpdateBeaconReports(List<BeaconReport> beaconReports)
        {
            lock (_beaconReportLocker)
            {
                UpdateService.AddUpdate(StorageKeys.BeaconReports, beaconReports, enableCaching: true);
            }
        }

        /// <summary>
        /// Reads storage again under the lock and keeps only the entries that are not in the sent
        /// list. Reports stored after the sending loop read the list therefore stay for the next
        /// pass.
        /// </summary>
        private void RemoveBeaconReports(List<BeaconReport> beaconReports)
        {
            lock (_beaconReportLocker)
            {
                if (beaconReports == null || beaconReports.Count == 0)
                    return;

                var newCurrentReports = (_storageService.RetrieveObject<List<BeaconReport>>(StorageKeys.BeaconReports, enableCaching: true) ?? new List<BeaconReport>()).Where(x => !beaconReports.Contains(x)).ToList();
                _storageService.StoreObject(newCurrentReports, StorageKeys.BeaconReports, enableCaching: true);
            }
        }
    }
}
