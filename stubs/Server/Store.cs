// Stands in for the control-tower server, which can't be had here: its state, held in memory and
// loaded from seed.json, and the changes the app's calls make to it.
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.ECMR;
using Ixrono.Argus.Models.Enums;
using Ixrono.Argus.Models.Requests;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Ixrono.Argus.Stubs.Server;

/// <summary>A user of the seed with the password the Basic check compares.</summary>
public class SeedUser : User
{
    public string Password { get; set; }
}

/// <summary>
/// Everything the server knows. The seed fills the first part; the calls fill the lists below it.
/// </summary>
public class Seed
{
    /// <summary>Environments answered; an empty list answers any.</summary>
    public List<string> Environments { get; set; } = new();
    public List<SeedUser> Users { get; set; } = new();
    public List<Vehicle> Vehicles { get; set; } = new();
    public ControlTowerSettingsBase GeneralSettings { get; set; } = new();
    public List<ControlTowerApp> ControlTowers { get; set; } = new();
    public AppSettings AppSettings { get; set; } = new();
    public AppConfiguration AppConfiguration { get; set; } = new();
    /// <summary>Keyed by control tower id, as the app looks them up.</summary>
    public Dictionary<Guid, EcmrTemplate> EcmrTemplates { get; set; } = new();
    public Dictionary<string, ErrorInformation> ErrorConfiguration { get; set; } = new();
    public Translations Translations { get; set; } = new();
    public List<Tour> Tours { get; set; } = new();
    public List<ImportedTask> ImportedTasks { get; set; } = new();
    public List<TrafficInformation> Traffic { get; set; } = new();
    public List<UserMessage> UserMessages { get; set; } = new();

    public List<ActivityRequest> Arrivals { get; set; } = new();
    public List<DepartureActivityRequest> Departures { get; set; } = new();
    public List<EcmrActivityRequest> EcmrConfirmations { get; set; } = new();
    public List<TourUpdate> TourUpdates { get; set; } = new();
    public List<FollowUpdate> FollowUpdates { get; set; } = new();
    public List<JToken> Beacons { get; set; } = new();
    public List<LogEntry> Logs { get; set; } = new();
    public List<JObject> HubConfirmations { get; set; } = new();
}

public class Store
{
    /// <summary>Seed dates lie on this day and are moved to today on loading.</summary>
    private static readonly DateTime SeedDay = new(2000, 1, 1);

    public static readonly JsonSerializerSettings Json = new()
    {
        // Camel case for properties only: dictionary keys such as "NL" stay as they are.
        ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() },
    };

    public Seed S { get; }

    public Store(string seedPath)
    {
        var root = JObject.Parse(File.ReadAllText(seedPath));
        var shift = DateTime.Today - SeedDay;
        foreach (var date in root.Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.Date).ToList())
            date.Value = ((DateTime)date.Value).Add(shift);
        S = root.ToObject<Seed>(JsonSerializer.Create(Json));
    }

    public static string Serialize(object o) => JsonConvert.SerializeObject(o, Json);
    public static T Parse<T>(string json) => JsonConvert.DeserializeObject<T>(json, Json);
    private static T Clone<T>(T o) => Parse<T>(Serialize(o));

    public bool KnowsEnvironment(string env) =>
        S.Environments.Count == 0 || S.Environments.Any(e => e.Equals(env, StringComparison.OrdinalIgnoreCase));

    public SeedUser Authenticate(string authorization)
    {
        if (authorization == null || !authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            return null;
        string pair;
        try { pair = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim())); }
        catch (FormatException) { return null; }
        var colon = pair.IndexOf(':');
        if (colon < 0)
            return null;
        var name = pair.Substring(0, colon);
        var password = pair.Substring(colon + 1);
        return S.Users.FirstOrDefault(u => u.Active && u.Username.Equals(name, StringComparison.OrdinalIgnoreCase) && u.Password == password);
    }

    public Vehicle FindVehicle(string code) => S.Vehicles.FirstOrDefault(v => !v.IsDeleted &&
        (code.Equals(v.Code, StringComparison.OrdinalIgnoreCase) || code.Equals(v.LicensePlate, StringComparison.OrdinalIgnoreCase)));

    public static ReadOnlyUser Public(User u) => u == null ? null : new User
    {
        Id = u.Id, Username = u.Username, FirstName = u.FirstName, LastName = u.LastName, Active = u.Active, Admin = u.Admin, ApiUser = u.ApiUser
    };

    /// <summary>Update demand from the version strings of the control towers (Android ones).</summary>
    public ShouldUpdate ShouldUpdate(string appVersion)
    {
        if (!Version.TryParse(appVersion, out var version))
            return Models.Enums.ShouldUpdate.No;
        bool Below(string v) => Version.TryParse(v, out var other) && version < other;
        if (S.ControlTowers.Any(c => Below(c.Settings?.MandatoryVersionAndroid)))
            return Models.Enums.ShouldUpdate.Mandatory;
        return S.ControlTowers.Any(c => Below(c.Settings?.RecommendedVersionAndroid)) ? Models.Enums.ShouldUpdate.Warning : Models.Enums.ShouldUpdate.No;
    }

    #region Tours
    public Tour FindTour(Guid id) => S.Tours.FirstOrDefault(t => t.Id == id && !t.IsDeleted);

    public (Tour tour, Activity activity) FindActivity(Guid id)
    {
        foreach (var tour in S.Tours.Where(t => !t.IsDeleted))
        {
            var activity = tour.Activities?.FirstOrDefault(a => a.Id == id);
            if (activity != null)
                return (tour, activity);
        }
        return (null, null);
    }

    /// <summary>
    /// The tour as the given user sees it: accepted by someone else shows as AcceptedByOtherUser,
    /// and the last stop is marked.
    /// </summary>
    public Tour View(Tour tour, Guid userId)
    {
        var copy = Clone(tour);
        if (copy.Status == Status.Accepted && copy.User != null && copy.User.Id != userId)
            copy.Status = Status.AcceptedByOtherUser;
        copy.PlannedVehicleNumber ??= "";
        var last = copy.Activities?.OrderBy(a => a.Sequence).LastOrDefault();
        foreach (var activity in copy.Activities ?? new List<Activity>())
            activity.IsLastActivity = activity == last;
        return copy;
    }

    /// <summary>Open tours, the user's own ones, and (when the app settings say so) those of others.</summary>
    public List<Tour> ToursFor(Guid userId) => S.Tours
        .Where(t => !t.IsDeleted && (t.Status == Status.Open || t.User?.Id == userId
                    || (t.Status == Status.Accepted && S.AppSettings.ShowToursAcceptedByOthers)))
        .OrderBy(t => t.Date).Select(t => View(t, userId)).ToList();

    /// <summary>One stop with its tour (without the tour's stop list) embedded, as the app reads it.</summary>
    public Activity ActivityView(Guid id, Guid userId, Guid? shipmentId = null)
    {
        var (tour, _) = FindActivity(id);
        if (tour == null)
            return null;
        var view = View(tour, userId);
        var activity = view.Activities.First(a => a.Id == id);
        view.Activities = new List<Activity>();
        activity.Tour = view;
        if (shipmentId.HasValue && activity.Shipments.Any(s => s.Id == shipmentId))
            activity.Shipments = activity.Shipments.Where(s => s.Id == shipmentId).ToList();
        return activity;
    }

    public bool Accept(AcceptTour request, SeedUser user)
    {
        var tour = FindTour(request.TourId);
        var vehicle = S.Vehicles.FirstOrDefault(v => v.Id == request.VehicleId);
        if (tour == null || tour.IsCancelled || request.UserId != user.Id)
            return false;
        if (tour.Status == Status.Accepted && tour.User?.Id == user.Id)
            return true;
        if (tour.Status != Status.Open)
            return false;
        tour.Status = Status.Accepted;
        tour.User = (User)Public(user);
        tour.Vehicle = vehicle;
        tour.LastUpdated = DateTime.Now;
        return true;
    }

    public bool Arrive(ActivityRequest request)
    {
        var (tour, activity) = FindActivity(request.Id);
        if (activity == null)
            return false;
        S.Arrivals.Add(request);
        if (activity.Status == ActivityStatus.Open)
            activity.Status = ActivityStatus.Arrived;
        tour.LastUpdated = DateTime.Now;
        return true;
    }

    public bool Depart(DepartureActivityRequest request)
    {
        var (tour, activity) = FindActivity(request.Id);
        if (activity == null)
            return false;
        S.Departures.Add(request);
        activity.Status = ActivityStatus.Departed;
        activity.ProofOfDeliveryKey = request.ProofOfDelivery;
        activity.Comment = request.Message;
        activity.HouseNumber = request.HouseNumber;
        activity.Addition = request.Addition;
        var cargos = activity.Shipments.SelectMany(s => s.Cargos).ToList();
        foreach (var update in request.CargoUpdates ?? new List<CargoUpdateRequest>())
        {
            var cargo = cargos.FirstOrDefault(c => c.Id == update.Id);
            if (cargo == null)
                continue;
            cargo.Quantity = update.Quantity;
            cargo.IsScanned = update.IsScanned;
        }
        foreach (var update in request.QuantityUpdates ?? new Dictionary<Guid, int>())
        {
            var cargo = cargos.FirstOrDefault(c => c.Id == update.Key);
            if (cargo != null)
                cargo.Quantity = update.Value;
        }
        tour.LastUpdated = DateTime.Now;
        return true;
    }

    /// <summary>
    /// Realised quantities of the same shipment at the tour's other stops, keyed by the cargo id the
    /// asking stop holds for the same cargo (the same cargo id, or else the same type of cargo).
    /// </summary>
    public Dictionary<string, int?> OtherParty(Guid tourId, string shipmentReference, string locationId)
    {
        var tour = FindTour(tourId);
        if (tour == null)
            return null;
        List<PlanningCargo> Cargos(IEnumerable<Activity> activities) =>
            activities.SelectMany(a => a.Shipments.Where(s => s.Reference == shipmentReference)).SelectMany(s => s.Cargos).ToList();
        var own = Cargos(tour.Activities.Where(a => a.LocationId == locationId));
        var result = new Dictionary<string, int?>();
        foreach (var cargo in Cargos(tour.Activities.Where(a => a.LocationId != locationId)))
        {
            var key = (own.FirstOrDefault(c => c.CargoId == cargo.CargoId) ?? own.FirstOrDefault(c => c.TypeOfCargo == cargo.TypeOfCargo))?.CargoId ?? cargo.CargoId;
            if (key != null)
                result[key] = cargo.Quantity;
        }
        return result;
    }

    public bool ConfirmEcmr(EcmrActivityRequest request)
    {
        var (tour, activity) = FindActivity(request.ActivityId);
        if (activity == null)
            return false;
        S.EcmrConfirmations.Add(request);
        var cargos = activity.Shipments.SelectMany(s => s.Cargos).ToList();
        foreach (var carrier in request.LoadCarriers ?? new List<EcmrLoadCarrierResult>())
        {
            var cargo = cargos.FirstOrDefault(c => c.Id == carrier.Id);
            if (cargo != null)
                cargo.Quantity = carrier.RealisedQuantity;
        }
        activity.Status = ActivityStatus.Departed;
        tour.LastUpdated = DateTime.Now;
        return true;
    }

    public bool AddCargo(Cargo cargo)
    {
        var (tour, activity) = FindActivity(cargo.ActivityId);
        if (activity == null)
            return false;
        var shipment = activity.Shipments.FirstOrDefault();
        if (shipment == null)
        {
            shipment = new PlanningShipment { Id = Guid.NewGuid(), ShipmentId = Guid.NewGuid().ToString(), Reference = cargo.Reference,
                ShipmentType = activity.ActivityType == ActivityType.Load ? ShipmentType.Pickup : ShipmentType.Drop };
            activity.Shipments.Add(shipment);
        }
        shipment.Cargos.Add(new PlanningCargo
        {
            Id = Guid.NewGuid(), CargoId = Guid.NewGuid().ToString(), TypeOfCargo = cargo.Type, LoadUnloadType = cargo.LoadUnloadType,
            Quantity = cargo.Quantity, Reference = cargo.Reference
        });
        tour.LastUpdated = DateTime.Now;
        return true;
    }

    public (bool isFinished, bool hasOpenActivities) Finish(FinishTour request)
    {
        var tour = FindTour(request.TourId);
        if (tour == null || tour.User?.Id != request.UserId || (tour.Status != Status.Accepted && tour.Status != Status.Finished))
            return (false, false);
        var open = tour.Activities.Any(a => !a.Cancelled && !a.IsCancelled && a.Status != ActivityStatus.Departed);
        tour.Status = Status.Finished;
        tour.IsFinished = true;
        tour.EndDate = DateTime.Now;
        if (!string.IsNullOrWhiteSpace(request.Message))
            (tour.ActivityRemarks ??= new List<ActivityRemark>()).Add(new ActivityRemark { Details = request.Message, Timestamp = request.TimeStamp, IsTourRemark = true });
        return (true, open);
    }

    /// <summary>Undo of an accepted tour, or reopening of a finished one: the tour is open again.</summary>
    public bool Undo(FinishTour request)
    {
        var tour = FindTour(request.TourId);
        if (tour == null || tour.User?.Id != request.UserId)
            return false;
        tour.Status = Status.Open;
        tour.IsFinished = false;
        tour.User = null;
        tour.Vehicle = null;
        tour.LastUpdated = DateTime.Now;
        return true;
    }
    #endregion

    #region Traffic
    /// <summary>How far from the driver (or, without a position, from a stop of a running tour) an incident is sent.</summary>
    public const double TrafficRadiusInMeters = 25000;

    /// <summary>
    /// The seeded incidents within the radius of the request's location, or of the stops of its listed
    /// running tours when it has none, each with its distance from the nearest of those points.
    /// </summary>
    public List<TrafficInformation> TrafficNear(TrafficInfoForTourRequest request, Guid userId)
    {
        var points = request?.Location is { } location ? new List<(double, double)> { (location.Latitude, location.Longitude) }
            : (request?.TourIds ?? new List<Guid>()).Select(FindTour).Where(t => t is { Status: Status.Accepted } && t.User?.Id == userId)
                .SelectMany(t => t.Activities).Where(a => a.Address != null).Select(a => (a.Address.Latitude, a.Address.Longitude)).ToList();
        var result = new List<TrafficInformation>();
        foreach (var incident in S.Traffic)
        {
            var distance = points.SelectMany(p => (incident.Coordinates ?? new List<Coordinate>()).Select(c => Meters(p, (c.Latitude, c.Longitude))))
                .DefaultIfEmpty(double.MaxValue).Min();
            if (distance > TrafficRadiusInMeters)
                continue;
            var near = Clone(incident);
            near.DistanceFromStartInMeters = (int)Math.Round(distance);
            result.Add(near);
        }
        return result;
    }

    /// <summary>The great-circle distance between two positions (haversine, mean earth radius).</summary>
    private static double Meters((double Lat, double Lon) a, (double Lat, double Lon) b)
    {
        double Rad(double degrees) => degrees * Math.PI / 180;
        var h = Math.Pow(Math.Sin(Rad(b.Lat - a.Lat) / 2), 2) + Math.Cos(Rad(a.Lat)) * Math.Cos(Rad(b.Lat)) * Math.Pow(Math.Sin(Rad(b.Lon - a.Lon) / 2), 2);
        return 2 * 6371000 * Math.Asin(Math.Sqrt(h));
    }
    #endregion

    #region Orders
    public ImportedTask FindTask(string scanCode) => S.ImportedTasks.FirstOrDefault(t => !t.IsDeleted && !t.IsReleased &&
        (scanCode.Equals(t.ScanValue, StringComparison.OrdinalIgnoreCase) || scanCode.Equals(t.ShipmentReference, StringComparison.OrdinalIgnoreCase)));

    /// <summary>One stop per order, in the order scanned; accepted at once when asked.</summary>
    public Tour TasksToTour(TasksToTourRequest request, SeedUser user)
    {
        var tasks = (request.TaskIds ?? new List<Guid>()).Select(id => S.ImportedTasks.FirstOrDefault(t => t.Id == id && !t.IsReleased)).ToList();
        var vehicle = S.Vehicles.FirstOrDefault(v => v.Id == request.VehicleId);
        var tower = S.ControlTowers.FirstOrDefault();
        if (tasks.Count == 0 || tasks.Any(t => t == null) || vehicle == null || tower == null)
            return null;
        var tour = new Tour
        {
            Id = Guid.NewGuid(), TourId = "SCAN-" + (S.Tours.Count + 1), RouteNumber = "SCAN-" + (S.Tours.Count + 1),
            PlannedVehicleNumber = vehicle.Code, ControlTowerId = tower.Id, ControlTowerDisplayName = tower.Name,
            Date = tasks.Min(t => t.PlannedStartDateTime), Created = DateTime.Now, LastUpdated = DateTime.Now,
            Status = request.AutoAccept ? Status.Accepted : Status.Open,
            User = request.AutoAccept ? (User)Public(user) : null, Vehicle = request.AutoAccept ? vehicle : null,
        };
        foreach (var (task, i) in tasks.Select((t, i) => (t, i)))
        {
            var shipmentType = task.ActivityType == ActivityType.Load ? ShipmentType.Pickup : ShipmentType.Drop;
            var activity = new Activity
            {
                Id = Guid.NewGuid(), ActivityId = task.ActivityId ?? $"{tour.TourId}-{i + 1}", Sequence = i + 1, ActivityLabel = $"{i + 1}",
                ActivityType = task.ActivityType, LocationId = task.LocationName, Name = task.LocationName, Notes = task.ActivityNotes,
                PlannedStartDateTime = task.PlannedStartDateTime, PlannedEndDateTime = task.PlannedEndDateTime ?? task.PlannedStartDateTime,
                ShipmentReference = task.ShipmentReference,
                Address = new Address
                {
                    Id = Guid.NewGuid(), Name = task.LocationName, AddressLine = $"{task.LocationStreet} {task.LocationNumber}".Trim(),
                    PostalCode = task.LocationPostalCode, City = task.LocationCity, Country = task.LocationCountry,
                    Latitude = task.LocationLatitude, Longitude = task.LocationLongitude, ControlTowerId = tower.Id
                }
            };
            var shipments = new List<ImportedTaskShipment> { new() { Reference = task.ShipmentReference, TypeOfCargo = task.ShipmentTypeOfCargo,
                Quantity = task.ShipmentQuantity, ScanValue = task.ScanValue, ScanMandatory = task.ScanMandatory } };
            shipments.AddRange(task.ExtraShipments ?? new List<ImportedTaskShipment>());
            foreach (var (s, j) in shipments.Select((s, j) => (s, j)))
                activity.Shipments.Add(new PlanningShipment
                {
                    Id = Guid.NewGuid(), ShipmentId = s.Reference, Sequence = j + 1, Reference = s.Reference, TypeOfCargo = s.TypeOfCargo,
                    ShipmentType = shipmentType, Client = task.ClientName,
                    Cargos = { new PlanningCargo { Id = Guid.NewGuid(), CargoId = Guid.NewGuid().ToString(), TypeOfCargo = s.TypeOfCargo,
                        PlannedQuantity = s.Quantity, ScanValue = s.ScanValue, ScanMandatory = s.ScanMandatory, Reference = s.Reference } }
                });
            tour.Activities.Add(activity);
            task.IsReleased = true;
            task.TourId = tour.TourId;
            task.LastUpdated = DateTime.Now;
        }
        S.Tours.Add(tour);
        return tour;
    }
    #endregion

    #region Messages
    private static bool SentBy(UserMessage m, Guid userId) => m.Sender?.Id == userId;

    public List<UserMessage> MessagesOf(Guid userId) => S.UserMessages
        .Where(m => SentBy(m, userId) || m.Receiver?.Id == userId).OrderBy(m => m.Created).ToList();

    public static bool IsUnreadFor(UserMessage m, Guid userId) => !SentBy(m, userId) && m.Status != UserMessageStatus.Read;

    public List<UserMessage> ByTour(Guid userId, Guid tourId, Guid? activityId) => MessagesOf(userId)
        .Where(m => m.Tour?.Id == tourId && (!activityId.HasValue || m.Activity?.Id == activityId)).ToList();

    public List<UserMessageOverview> Threads(Guid userId) => MessagesOf(userId).GroupBy(m => m.ThreadId).Select(g =>
    {
        var first = g.First();
        var unread = g.Where(m => IsUnreadFor(m, userId)).ToList();
        var tour = first.Tour == null ? null : FindTour(first.Tour.Id);
        return new UserMessageOverview
        {
            ThreadId = g.Key, TourId = first.Tour?.Id, ActivityId = first.Activity?.Id, UnreadMessagesInThread = unread.Count,
            ActivityCode = first.Activity?.ActivityLabel ?? first.Activity?.ActivityId, TourNumber = first.Tour?.TourId ?? tour?.TourId,
            ControlTowerId = tour?.ControlTowerId ?? first.Tour?.ControlTowerId, LastMessageReceived = g.Max(m => m.Created),
            Priority = unread.Select(m => m.Priority).Where(p => p != UserMessagePriority.None).DefaultIfEmpty(first.Priority).Min(),
            MessageType = first.Type
        };
    }).ToList();

    /// <summary>
    /// Stores a message. A missing thread joins the thread of the same tour and stop, or starts one.
    /// </summary>
    public UserMessage AddMessage(UserMessage message, User sender)
    {
        message.Id = Guid.NewGuid();
        if (sender != null)
            message.Sender = (User)Public(sender);
        if (message.Tour != null && FindTour(message.Tour.Id) is { } tour)
        {
            message.Tour.TourId = tour.TourId;
            message.Tour.ControlTowerId = tour.ControlTowerId;
            var activity = message.Activity == null ? null : tour.Activities.FirstOrDefault(a => a.Id == message.Activity.Id);
            if (activity != null)
            {
                message.Activity.ActivityId = activity.ActivityId;
                message.Activity.ActivityLabel = activity.ActivityLabel;
                message.Activity.Sequence = activity.Sequence;
                message.Activity.Name = activity.Name;
            }
            if (message.Receiver == null && sender != null && tour.User?.Id != sender.Id)
                message.Receiver = tour.User;
        }
        if (message.ThreadId == Guid.Empty)
            message.ThreadId = S.UserMessages.FirstOrDefault(m => message.Tour != null && m.Tour?.Id == message.Tour.Id
                && m.Activity?.Id == message.Activity?.Id)?.ThreadId ?? Guid.NewGuid();
        message.Created = message.Sent = message.LastUpdated = DateTime.Now;
        if (message.Status == UserMessageStatus.Unknown)
            message.Status = UserMessageStatus.Sent;
        S.UserMessages.Add(message);
        return message;
    }

    public UserMessage SetStatus(Guid id, UserMessageStatus status)
    {
        var message = S.UserMessages.FirstOrDefault(m => m.Id == id);
        if (message == null)
            return null;
        message.Status = status;
        message.LastUpdated = DateTime.Now;
        if (status == UserMessageStatus.Read)
            message.Read ??= DateTime.Now;
        if (status is UserMessageStatus.Received or UserMessageStatus.Viewed or UserMessageStatus.Read)
            message.Received ??= DateTime.Now;
        return message;
    }

    public List<UserMessageStandard> Standards() => S.ControlTowers
        .SelectMany(c => c.Settings?.UserMessagesStandard ?? new List<UserMessageStandard>()).GroupBy(m => m.Id).Select(g => g.First()).ToList();
    #endregion
}
