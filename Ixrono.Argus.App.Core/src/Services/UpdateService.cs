/*
 * Keeps the signed-in user's tour list and tour details, records arrival, departure and tour
 * status changes, and turns location fixes into queued follow-me and tour updates that are sent to
 * the server. StartServices and StopServices keep a list of tracking reasons: location tracking
 * runs while any reason remains, and accepting a tour also starts the BLE, traffic info and user
 * message pull services. Each location fix raises ReceivedNewLocation, appends updates to file
 * storage through AddUpdate and then drains the queue with ProcessUpdatesQueueAsync. The cached
 * Tours list is shared by every method that looks up a tour, and they change its entries in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.Utils;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using Ixrono.Argus.Models.Requests;
using Ixrono.Argus.Models.Responses;
using System.Threading;

namespace Ixrono.Argus.App.Core.Services
{
    public class UpdateService : IUpdateService
    {
        /// <summary>
        /// True while a queue is being sent. It is one flag for both queue keys, so while the
        /// follow-me queue is being sent a tour queue send returns at once and its updates wait in
        /// storage for a later pass.
        /// </summary>
        private bool _sendingUpdates;
        /// <summary>
        /// Time of the last Complete-level update; it starts at DateTime's default value, so the
        /// first location fix is always Complete.
        /// </summary>
        private DateTime _lastMajorLocationUpdate;
        /// <summary>
        /// Time of the last fix that queued tour updates; its default value lets the first fix
        /// through the interval check.
        /// </summary>
        private DateTime _lastLocationUpdateForInterval;
        /// <summary>
        /// Set when FollowMe is newly added to the tracking reasons, and cleared once the next
        /// follow update has been built with IsFirstUpdate set.
        /// </summary>
        private bool _firstFollowMe;

        private readonly IRestConfig _restConfig;
        private readonly ITourRestService _tourRestService;
        private readonly IFollowRestService _followRestService;
        private readonly IActivityRestService _activityRestService;
        private readonly ILogRestService _logRestService;
        private readonly IAuthenticationService _authenticationService;
        private readonly IFileStorageService _storageService;
        private readonly IGeoLocationPlugin _locationPlugin;
        private readonly IBLEService _bleService;
        private readonly IUserMessagePullService _userMessagePullService;
        private readonly IDeviceInfoPlugin _deviceInfo;
        private readonly IApplicationSettings _applicationSettings;
        private readonly ITrafficInfoService _trafficInfoService;

        /// <summary>
        /// The last tour list received from the server; GetToursAsync(false) returns it when it has
        /// any tours, and AcceptTour, FinishTour and UpdateTourActivityStatus change its entries in
        /// place.
        /// </summary>
        public ICollection<Tour> Tours
        {
            get;
            set;
        }

        /// <summary>
        /// Active tracking reasons; StartServices adds a type only if it is absent, so each type
        /// appears at most once.
        /// </summary>
        private readonly List<LocationTrackingType> _locationUpdateTypes = new List<LocationTrackingType>();

        public bool IsFollowing => _locationUpdateTypes.Any(x => x == LocationTrackingType.FollowMe);

        public event ReceivedNewLocationDelegate ReceivedNewLocation;

        /// <summary>
        /// Tour details by id, filled by GetTourAsync.
        /// </summary>
        private readonly Cache<Guid, Tour> _tourDetailsCache =
            Cache<Guid, Tour>.FastNoLock(300);

        public UpdateService(IRestConfig restConfig, ITourRestService tourRestService, IFollowRestService followRestService,
            IActivityRestService activityRestService, ILogRestService logRestService, IAuthenticationService authenticationService,
            IFileStorageService storageService, IGeoLocationPlugin locationPlugin, IBLEService bleService, IUserMessagePullService userMessagePullService,
            IDeviceInfoPlugin deviceInfo, IApplicationSettings applicationSettings, ITrafficInfoService trafficInfoService)
        {
            _restConfig = restConfig;
            _tourRestService = tourRestService;
            _followRestService = followRestService;
            _activityRestService = activityRestService;
            _logRestService = logRestService;
            _authenticationService = authenticationService;
            _storageService = storageService;
            _locationPlugin = locationPlugin;
            _bleService = bleService;
            _userMessagePullService = userMessagePullService;
            _deviceInfo = deviceInfo;
            _applicationSettings = applicationSettings;
            _trafficInfoService = trafficInfoService;

            // Every fix from the location plugin goes to both LocationUpdate here and the BLE
            // service.
            _locationPlugin.LocationUpdate += LocationUpdate;
            _locationPlugin.LocationUpdate += _bleService.GpsUpdate;
        }

        public async Task<ICollection<Tour>> GetToursAsync(bool refresh = true)
        {
            // With refresh false, a null or empty cached list still triggers a server fetch.
            if (!refresh && Tours?.Count > 0)
                return Tours;

            var tours = await _tourRestService.GetToursAsync(_authenticationService.User, _authenticationService.Vehicle.Id);
            // A null result keeps the previous list rather than clearing it.
            Tours = tours ?? Tours;

            return Tours;
        }

        public async Task<Tour> GetTourAsync(Guid id, bool refresh = false)
        {
            Tour cachedTour = null;
            // With refresh true the cache is not read, but the fetched tour is still stored; a
            // null tour is never cached.
            if (!refresh)
                cachedTour = _tourDetailsCache.Get(id);
            if (cachedTour != null)
                return cachedTour;

            var tour = await _tourRestService.GetTourAsync(id);
            if (tour != null)
                _tourDetailsCache.AddOrUpdate(id, tour);

            return tour;
        }

        public async Task<bool> ConfirmArrival(Activity activity, Guid tourId)
        {
            var tours = await GetToursAsync(false);
            var tour = tours?.FirstOrDefault(x => x.Id == tourId);

            var location = _locationPlugin.GetLastKnownLocation();
            var tourUpdate = activity.GetArrivalDepartureUpdate(tour, _authenticationService.User.Id,
                _authenticationService.Vehicle, ActivityStatus.ARRIVED, location, _deviceInfo.DeviceId, null);

            // The arrival is added to the tour update queue only when some activity update carries
            // shipment updates; otherwise only the ConfirmArrival call reports it.
            if (tourUpdate.ActivityUpdates.Any(obj => obj.ShipmentUpdates != null && obj.ShipmentUpdates.Count > 0))
                AddUpdate(StorageKeys.TourUpdates, tourUpdate);

            // The cached tour's activity status is set whatever the server later answers.
            UpdateTourActivityStatus(tourId, ActivityStatus.ARRIVED);

            return await _activityRestService.ConfirmArrival(activity.Id);
        }

        public async Task<bool> ConfirmDeparture(
            Activity activity,
            Guid tourId,
            string message,
            List<CargoUpdateRequest> cargoUpdates,
            ProofOfDelivery proofOfDelivery,
            Dictionary<string, string> dynamicFieldValues,
            List<Document> documents,
            string idInformation,
            int? houseNumber,
            string addition)
        {
            // Every failure is logged and gives false, as does a departure the service could not
            // queue.
            try
            {
                var tours = await GetToursAsync(false);
                var tour = tours?.FirstOrDefault(x => x.Id == tourId);

                var location = _locationPlugin.GetLastKnownLocation();
                var tourUpdate = activity.GetArrivalDepartureUpdate(tour,
                    _authenticationService.User.Id,
                    _authenticationService.Vehicle,
                    ActivityStatus.DEPARTED,
                    location,
                    _deviceInfo.DeviceId,
                    proofOfDelivery,
                    message,
                    cargoUpdates);

                // Same queueing rule as for arrival; a null ShipmentUpdates list counts as empty.
                if (tourUpdate.ActivityUpdates.Any(obj => obj.ShipmentUpdates?.Count > 0))
                    AddUpdate(StorageKeys.TourUpdates, tourUpdate);

                UpdateTourActivityStatus(tourId, ActivityStatus.DEPARTED);

                return await _activityRestService.ConfirmDeparture(activity.Id, message, proofOfDelivery?.Key, cargoUpdates, location, dynamicFieldValues,
                documents, idInformation, houseNumber, addition);
            } catch (Exception ex)
            {
                _logRestService.LogError($"UpdateService.ConfirmDeparture failed for activity {activity.Id}. Message: {ex.Message}, StackTrace: {ex.StackTrace}");
            }

            return false;
        }

        public async Task<bool> AcceptTour(Guid tourId)
        {
            var tours = await GetToursAsync(false);
            var tour = tours?.FirstOrDefault(x => x.Id == tourId);
            // Only a tour in the cached or fetched list can be accepted; an unknown id gives false
            // without calling the server.
            if (tour == null)
                return false;

            var accepted = await _tourRestService.AcceptTour(tourId, _authenticationService.User.Id, _authenticationService.Vehicle.Id);
            if (accepted)
            {
                // The cached tour is marked ACCEPTED first, then the list is fetched again, so
                // Tours holds the server's copy whenever the fetch returns one.
                tour.Status = Ixrono.Argus.Models.Enums.Status.ACCEPTED;
                await GetToursAsync(true);
                // Accepting starts location tracking together with the BLE, traffic info and
                // message pull services.
                StartServices(LocationTrackingType.AcceptedTour);
            }

            return accepted;
        }

        public async Task<TourFinishedResponse> FinishTour(Guid tourId, string message)
        {
            var tours = await GetToursAsync(false);
            var tour = tours?.FirstOrDefault(x => x.Id == tourId);
            // The local tour is marked COMPLETED before the server call and stays so whatever the
            // server answers; tracking services are not stopped here.
            if (tour != null)
                tour.Status = Ixrono.Argus.Models.Enums.Status.COMPLETED;

            return await _tourRestService.FinishTour(tourId, _authenticationService.User.Id, message);
        }

        /// <summary>
        /// Changes only the cached tour object and makes no server call.
        /// </summary>
        private async Task UpdateTourActivityStatus(Guid tourId, ActivityStatus status)
        {
            var tours = await GetToursAsync(false);
            var tour = tours?.FirstOrDefault(x => x.Id == tourId);
            if (tour != null)
                tour.ActivityStatus = status;
        }

        public void StartServices(LocationTrackingType typeOfLocationTracking)
        {
            if (typeOfLocationTracking == LocationTrackingType.FollowMe)
                _firstFollowMe = _locationUpdateTypes.All(t => t != typeOfLocationTracking);

            if (_locationUpdateTypes.All(t => t != typeOfLocationTracking))
                _locationUpdateTypes.Add(typeOfLocationTracking);

            // The GPS update time from the general settings, in seconds, overrides the
            // application's update period when positive. Example: GpsUpdateTime 30 gives 30 * 1000
            // = 30000 ms; 0 keeps UpdatePeriod.
            var period = (int)_applicationSettings.UpdatePeriod.TotalMilliseconds;
            if (_authenticationService.GeneralSettings.GpsUpdateTime > 0)
                period = _authenticationService.GeneralSettings.GpsUpdateTime * 1000;

            // The log line is written only on the first start, but Start is called every time with
            // the current period.
            if (!_locationPlugin.Started)
                _logRestService.LogInfo($"Start location tracking for every {period / 1000}s");

            _locationPlugin.Start(period);
            // Only AcceptedTour starts these services, each Start call on its own new thread;
            // starting traffic info again begins a new polling loop that replaces the older one.
            if (typeOfLocationTracking == LocationTrackingType.AcceptedTour)
            {
                new Thread(() =>
                {
                    _bleService.Start();
                }).Start();
                    
                new Thread(() =>
                {
                    _trafficInfoService.Start();
                }).Start();


                new Thread(() =>
                {
                    _userMessagePullService.Start();
                }).Start();
            }


        }

        public void StopServices(LocationTrackingType typeOfLocationTracking, bool force = false)
        {
            _logRestService.LogInfo($"Stop location tracking for {typeOfLocationTracking} (forced: {force})");

            if (_locationUpdateTypes.Any(t => t == typeOfLocationTracking))
                _locationUpdateTypes.Remove(typeOfLocationTracking);

            // The non-short-circuit | evaluates both sides. Example: with FollowMe and
            // AcceptedTour active, stopping FollowMe leaves AcceptedTour and nothing stops, while
            // force stops everything and clears both.
            if ((_locationUpdateTypes.Count == 0) | force)
            {
                _locationUpdateTypes.Clear();
                _locationPlugin.Stop();

                _bleService.Stop();

                _trafficInfoService.Stop();

                _userMessagePullService.Stop();
            }
        }

        /// <summary>
        /// Add a new object to update service update queue.
        /// </summary>
        /// <typeparam name="TObject">The type of the to be stored object</typeparam>
        /// <param name="uniqueKey">The unique key of the value in the dictionary</param>
        /// <param name="obj">The object which needs to be stored.</param>
        /// <param name="enableCaching">Specify if you want to use a cached version of this value (if supported). If no cached version
        /// found original data will be returned.</param>
        public void AddUpdate<TObject>(string uniqueKey, TObject obj, bool enableCaching = false) where TObject : class
        {
            // Null objects are ignored.
            if (obj == null)
                return;

            // The whole stored list is read, appended to and written back under the key; it only
            // shrinks when ProcessUpdatesQueueAsync removes entries.
            var queue = _storageService.RetrieveObject<List<TObject>>(uniqueKey, null, enableCaching) ?? new List<TObject>();

            queue.Add(obj);
            _storageService.StoreObject(queue, uniqueKey, enableCaching);
        }

        /// <summary>
        /// Add a new list of objects to update service update queue.
        /// </summary>
        /// <typeparam name="TObject">The type of the to be stored object</typeparam>
        /// <param name="uniqueKey">The unique key of the value in the dictionary</param>
        /// <param name="list">The list with objects which needs to be stored.</param>
        /// <param name="enableCaching">Specify if you want to use a cached version of this value (if supported). If no cached version
        /// found original data will be returned.</param>
        public void AddUpdate<TObject>(string uniqueKey, List<TObject> list, bool enableCaching = false) where TObject : class
        {
            if (list == null)
                return;

            // Same read, append and write cycle as the single-object overload, with every item of
            // the list appended in order.
            var queue = _storageService.RetrieveObject<List<TObject>>(uniqueKey, null, enableCaching) ?? new List<TObject>();

            queue.AddRange(list);
            _storageService.StoreObject(queue, uniqueKey, enableCaching);
        }

        private async void LocationUpdate(Location location)
        {
            // Subscribers get the location before any filtering below, even when no tour update is
            // queued.
            ReceivedNewLocation?.Invoke(location);
            _logRestService.LogInfo($"Location update received in UpdateService at local time: {DateTime.Now:s}");

            try
            {
                var vehicle = _authenticationService.Vehicle;
                var userId = _authenticationService.User.Id;

                // Complete level is chosen once UpdatePeriod minus 5 seconds has passed since the
                // last Complete update. Example: a 60 s period gives 55, so a fix 56 s after the
                // last one is Complete and one 30 s after is Basic; GpsUpdateTime 0 makes every
                // fix Complete.
                var updateInterval = (int)_applicationSettings.UpdatePeriod.TotalSeconds - 5;

                UpdateLevel updateLevel;
                if (DateTime.Now.Subtract(_lastMajorLocationUpdate).TotalSeconds >= updateInterval || _authenticationService.GeneralSettings.GpsUpdateTime == 0)
                {
                    updateLevel = UpdateLevel.Complete;
                    _lastMajorLocationUpdate = DateTime.Now;
                }
                else
                {
                    updateLevel = UpdateLevel.Basic;
                }

                // Follow-me updates are queued and sent before the tour checks, so they go out
                // even when there is no accepted tour.
                if (IsFollowing)
                {
                    var followLocationUpdate = new FollowUpdate
                    {
                        Location = location,
                        UserId = userId,
                        Vehicle = vehicle,
                        // First update after entering follow me state
                        IsFirstUpdate = _firstFollowMe,
                        Environment = _restConfig.Environment,
                        Timestamp = DateTime.Now
                    };
                    _firstFollowMe = false;

                    AddUpdate(StorageKeys.FollowMeUpdates, followLocationUpdate);
                    await ProcessUpdatesQueueAsync<FollowUpdate>(StorageKeys.FollowMeUpdates);
                }

                var tours = (await GetToursAsync(false))?.Where(x => x.Status == Ixrono.Argus.Models.Enums.Status.ACCEPTED).ToList() ?? new List<Tour>();
                // If the cached list holds no accepted tour, the list is fetched from the server
                // once more before giving up.
                if (!tours.Any())
                {
                    tours = (await GetToursAsync(true))?.Where(x => x.Status == Ixrono.Argus.Models.Enums.Status.ACCEPTED).ToList();
                }

                if (tours == null || tours.Count == 0)
                {
                    _logRestService.LogError($"Error in location update, no accepted tours found: {DateTime.Now:s} | {location.Longitude} | {location.Latitude} | {location.Speed} | {location.Bearing}");

                    return;
                }

                // Regular tour updates
                var secondsSinceLastUpdate = DateTime.Now.Subtract(_lastLocationUpdateForInterval).TotalSeconds;
                // A 5-second tolerance below the configured GPS interval. Example: with
                // GpsUpdateTime 30, a fix 20 s after the last queued one is ignored and one 26 s
                // after passes; with 0 the limit is -5 and no fix is ignored.
                if (secondsSinceLastUpdate < _authenticationService.GeneralSettings.GpsUpdateTime - 5)
                {
                    _logRestService.LogInfo($"Ignored location update at {DateTime.Now:s}, since last update was {secondsSinceLastUpdate:N0} seconds ago (configured interval: {_authenticationService.GeneralSettings.GpsUpdateTime} seconds)");
                    return;
                }

                // Stamped before queuing, so the interval counts from this fix even if queuing or
                // sending fails.
                _lastLocationUpdateForInterval = DateTime.Now;

                // One update per accepted tour, all with the same location, level and time.
                foreach (var tour in tours)
                {
                    var tourLocUpdate = new TourUpdate()
                    {
                        Location = location,
                        Timestamp = DateTime.Now,
                        TypeOfTourUpdate = TourUpdateType.CurrentLocation,
                        Id = tour.Id,
                        TourId = tour.TourId,
                        Vehicle = vehicle,
                        UserId = userId,
                        TourActivityType = ActivityType.DRIVING,
                        DeviceId = _deviceInfo.DeviceId,
                        Level = updateLevel,
                        Environment = _restConfig.Environment
                    };

                    _logRestService.LogInfo("Add new update for tour: " + tour.TourId);
                    AddUpdate(StorageKeys.TourUpdates, tourLocUpdate);
                }

                // Session updates go under their own key, and this method does not send them.
                AddUpdate(StorageKeys.TourSessionUpdates, new TourUpdate { Location = location, Timestamp = DateTime.Now });

                // Send updates
                await ProcessUpdatesQueueAsync<TourUpdate>(StorageKeys.TourUpdates);

            } catch (Exception ex)
            {
                _logRestService.LogError($"Error in location update: {DateTime.Now:s} | {location.Longitude} | {location.Latitude} | {location.Speed} | {location.Bearing} ({ex.Message})");
            }
        }

        /// <summary>
        /// Method to send update to the server.
        /// </summary>
        private async Task ProcessUpdatesQueueAsync<T>(string uniqueKey) where T : UpdateBase
        {
            // If we already send make sure we do not double send
            if (_sendingUpdates)
                return;

            _sendingUpdates = true;

            List<T> updates = null;
            var sentCount = 0;
            try
            {
                var toBeRemoved = new List<T>();
                // A missing key reads as an empty list; sentCount is the number read, so the
                // finally block can tell later additions apart.
                updates = _storageService.RetrieveObject<List<T>>(uniqueKey, new List<T>());
                sentCount = updates.Count;

                // Try to send realisation updates.
                foreach (var update in updates)
                {
                    // Updates from another environment are neither sent nor removed here, so they
                    // stay in the queue.
                    if (string.IsNullOrWhiteSpace(update.Environment) || update.Environment.IsEquals(_restConfig.Environment))
                    {
                        _logRestService.LogInfo($"Send {(update is TourUpdate tourUpdate ? "Tour " + tourUpdate.TourId : "Follow")} update: {update}");
                        var success = false;
                        // A key other than these two sends nothing, so its updates leave the queue
                        // only by aging out.
                        switch (uniqueKey)
                        {
                            case StorageKeys.TourUpdates:
                                success = await _tourRestService.SendUpdateAsync(update as TourUpdate);
                                break;
                            case StorageKeys.FollowMeUpdates:
                                success = await _followRestService.SendUpdateAsync(update as FollowUpdate);
                                break;
                        }

                        // If older than 1 day we are going to remove it from the queue
                        if (update.Timestamp < DateTime.Now.AddDays(-1) | success)
                            toBeRemoved.Add(update);
                    }

                }

                // If a send throws partway through, this step is skipped and every update that was
                // read is stored again.
                foreach (var remove in toBeRemoved)
                    updates.Remove(remove);

            } catch (Exception ex)
            {
                _logRestService.LogError(
                    $"Failed to send realisation updates to the server. message: {ex.Message}, stackTrace: {ex.StackTrace}");
            } finally
            {
                // Updates queued while these were sent are appended after them, so they are kept. A
                // file read while another write is under way comes back null and adds nothing.
                updates?.AddRange((_storageService.RetrieveObject<List<T>>(uniqueKey) ?? new List<T>()).Skip(sentCount));
                // Save the remaining updates if there are any
                if (updates == null || updates.Count == 0)
                    _storageService.DeleteObject(uniqueKey);
                else
                    _storageService.StoreObject(updates, uniqueKey);

                // Reset in finally so that an exception does not stop later sends.
                _sendingUpdates = false;
            }
        }
    }
}
