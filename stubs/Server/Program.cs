// Stands in for the control-tower server, which can't be had here: the host, bound to 127.0.0.1
// only, and the REST routes the app calls under /{env}/..., answering with the app's own models.
using System.Net;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Enums;
using Ixrono.Argus.Models.Hub;
using Ixrono.Argus.Models.Requests;
using Ixrono.Argus.Models.Responses;
using Ixrono.Services.Models;
using Newtonsoft.Json.Linq;

namespace Ixrono.Argus.Stubs.Server;

/// <summary>A status and a body to send as JSON (no body: an empty answer).</summary>
public record Reply(int Status, object Body);

/// <summary>One request as a route handler sees it.</summary>
public class Call
{
    public HttpContext Http { get; init; }
    public SeedUser User { get; init; }
    public string Body { get; init; }

    public string Query(string name) => Http.Request.Query[name].FirstOrDefault();
    public Guid? QueryGuid(string name) => Guid.TryParse(Query(name), out var g) ? g : null;
    public string Route(string name) => Http.GetRouteValue(name)?.ToString();
    /// <summary>The body sent as RequestBase: {"data": {...}}.</summary>
    public T Data<T>() => JObject.Parse(Body).GetValue("data", StringComparison.OrdinalIgnoreCase) is { } d ? Store.Parse<T>(d.ToString()) : default;
    public T Raw<T>() => Store.Parse<T>(Body);
}

public static class StubServer
{
    public const int DefaultPort = 5099;

    /// <summary>
    /// Starts the server on 127.0.0.1 (port 0 picks a free one) and returns it running; its
    /// address is in <c>Urls</c>. For tests: <c>await using var server = await StubServer.StartAsync();</c>.
    /// </summary>
    public static async Task<WebApplication> StartAsync(int port = 0, string seedPath = null)
    {
        var app = Build(Array.Empty<string>(), port, seedPath);
        await app.StartAsync();
        return app;
    }

    /// <summary>`--urls http://127.0.0.1:PORT` (addresses other than loopback are ignored), `--seed PATH`.</summary>
    public static async Task Main(string[] args)
    {
        var app = Build(args, null, null);
        await app.StartAsync();
        Console.WriteLine("Stand-in control-tower server listening on " + string.Join(", ", app.Urls));
        await app.WaitForShutdownAsync();
    }

    private static WebApplication Build(string[] args, int? port, string seedPath)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.SetMinimumLevel(Microsoft.Extensions.Logging.LogLevel.Warning);
        port ??= (builder.Configuration["urls"] ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries)
            .Select(u => Uri.TryCreate(u.Trim(), UriKind.Absolute, out var uri) ? uri : null)
            .Where(u => u != null && (u.IsLoopback || u.Host == "127.0.0.1")).Select(u => (int?)u.Port).FirstOrDefault() ?? DefaultPort;
        builder.WebHost.UseUrls($"http://{IPAddress.Loopback}:{port}");
        var store = new Store(seedPath ?? builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
        var app = builder.Build();

        // Only known environments are answered: an unknown one is a 404, as the app's check expects.
        app.Use(async (c, next) =>
        {
            var env = c.Request.Path.Value?.Split('/', StringSplitOptions.RemoveEmptyEntries).FirstOrDefault();
            bool known;
            lock (store)
                known = env != null && store.KnowsEnvironment(env);
            if (known)
                await next();
            else
                c.Response.StatusCode = 404;
        });
        var hub = new Hub(store);
        hub.Map(app);
        MapRoutes(app, store, hub);
        return app;
    }

    private static Reply Ok(object body) => new(200, body);
    private static Reply Fail(int status, object body = null) => new(status, body);
    private static Reply Bool(bool value) => new(value ? 200 : 404, new BoolResponse(value));
    private static Reply Container<T>(T result) where T : new() => Ok(new ResultContainer<T> { Result = result });
    private static Reply NotFound<T>(string error) where T : new() => Fail(404, new ResultContainer<T>(error));

    private static async Task Handle(HttpContext c, Store store, Func<Call, Reply> handler, bool authenticate)
    {
        SeedUser user = null;
        if (authenticate)
        {
            lock (store)
                user = store.Authenticate(c.Request.Headers.Authorization.FirstOrDefault());
            if (user == null)
            {
                c.Response.StatusCode = 401;
                c.Response.Headers.WWWAuthenticate = "Basic realm=\"argus\"";
                return;
            }
        }
        var body = await new StreamReader(c.Request.Body).ReadToEndAsync();
        string json = null;
        Reply reply;
        try
        {
            lock (store)
            {
                reply = handler(new Call { Http = c, User = user, Body = body });
                json = reply.Body == null ? null : Store.Serialize(reply.Body);
            }
        }
        catch (Exception e)
        {
            var badRequest = e is Newtonsoft.Json.JsonException or FormatException or ArgumentException or NullReferenceException;
            reply = Fail(badRequest ? 400 : 500);
            json = Store.Serialize(new ResultContainer<object>((badRequest ? "Bad request: " : "Server error: ") + e.Message));
        }
        c.Response.StatusCode = reply.Status;
        if (json != null)
        {
            c.Response.ContentType = "application/json; charset=utf-8";
            await c.Response.WriteAsync(json);
        }
    }

    private static void MapRoutes(WebApplication app, Store s, Hub hub)
    {
        void Get(string path, Func<Call, Reply> h, bool auth = true) => app.MapGet("/{env}/" + path, c => Handle(c, s, h, auth));
        void Post(string path, Func<Call, Reply> h, bool auth = true) => app.MapPost("/{env}/" + path, c => Handle(c, s, h, auth));
        void Put(string path, Func<Call, Reply> h) => app.MapPut("/{env}/" + path, c => Handle(c, s, h, true));

        // Sign-in and settings.
        Get("hi", _ => Ok(null), auth: false);
        Get("simplehello", c => Ok(new HelloResponse { IsAuthenticated = true }));
        Get("vehicles", _ =>
        {
            var vehicles = s.S.Vehicles.Where(v => !v.IsDeleted).ToList();
            return Ok(new VehiclesResponse { Vehicles = vehicles, TotalCount = vehicles.Count });
        });
        Get("hello", c =>
        {
            var vehicle = s.FindVehicle(c.Query("VehicleCode") ?? "");
            if (vehicle == null || !c.User.Username.Equals(c.Query("Username") ?? c.User.Username, StringComparison.OrdinalIgnoreCase))
                return Fail(401, new HelloResponse { IsAuthenticated = false });
            return Ok(new HelloResponse
            {
                IsAuthenticated = true, ShouldUpdate = s.ShouldUpdate(c.Query("AppVersion")), Vehicle = vehicle, User = Store.Public(c.User),
                AppSettings = s.S.AppSettings, AppConfiguration = s.S.AppConfiguration, ControlTowerSettings = s.S.GeneralSettings,
                ControlTowers = s.S.ControlTowers, SettingsByControlTower = s.S.ControlTowers.ToDictionary(t => t.Id, t => t.Settings),
                EcmrTemplates = s.S.EcmrTemplates, ErrorConfiguration = s.S.ErrorConfiguration, Translations = s.S.Translations
            });
        });

        // Tours.
        Get("tours", c => Ok(new ToursResponse { Tours = s.ToursFor(c.User.Id) }));
        Get("tour", c => s.FindTour(c.QueryGuid("Id") ?? Guid.Empty) is { } t ? Ok(new TourResponse { Tour = s.View(t, c.User.Id) }) : Fail(404, new TourResponse()));
        Post("tour/accept", c => Bool(s.Accept(c.Data<AcceptTour>(), c.User)));
        Post("tour/finished", c =>
        {
            var (finished, open) = s.Finish(c.Data<FinishTour>());
            return Ok(new TourFinishedResponse { IsFinished = finished, HasOpenActivities = open });
        });
        Post("tour/undo", c => Bool(s.Undo(c.Data<FinishTour>())));
        Post("tour/update", c => { s.S.TourUpdates.Add(c.Data<TourUpdate>()); return Bool(true); });
        Post("follow/update", c => { s.S.FollowUpdates.Add(c.Data<FollowUpdate>()); return Bool(true); });
        Get("follow/delete/{userId}/{vehicleId}", c =>
        {
            var userId = Guid.Parse(c.Route("userId"));
            var vehicleId = Guid.Parse(c.Route("vehicleId"));
            s.S.FollowUpdates.RemoveAll(f => f.UserId == userId && f.Vehicle?.Id == vehicleId);
            return Bool(true);
        });

        // Stops.
        Reply Activity(Call c, Guid? shipmentId) =>
            s.ActivityView(c.QueryGuid("Id") ?? Guid.Empty, c.User.Id, shipmentId) is { } a ? Ok(new ActivityResponse { Activity = a }) : Fail(404, new ActivityResponse());
        Get("activity/details", c => Activity(c, null));
        Get("activity/details2", c => Activity(c, null));
        Get("activity/detailsbyshipment", c => Activity(c, c.QueryGuid("ShipmentId")));
        Get("activity/ecmr/otherpartydata", c =>
            s.OtherParty(c.QueryGuid("TourId") ?? Guid.Empty, c.Query("ShipmentReference"), c.Query("LocationId")) is { } d ? Ok(d) : Fail(404, new Dictionary<string, int?>()));
        Post("activity/arrival", c => Bool(s.Arrive(c.Data<ActivityRequest>())));
        Post("activity/departure", c => Bool(s.Depart(c.Data<DepartureActivityRequest>())));
        Post("activity/ecmr/confirm", c => Bool(s.ConfirmEcmr(c.Data<EcmrActivityRequest>())));
        Post("activity/cargo/add", c => Bool(s.AddCargo(c.Data<Cargo>())));

        // Orders scanned into a tour.
        Get("import/search/scan", c => s.FindTask(c.Query("ScanCode") ?? "") is { } t ? Container(t) : NotFound<ImportedTask>("Task not found"));
        Post("import/tasks/to-tour", c =>
            s.TasksToTour(c.Data<TasksToTourRequest>(), c.User) is { } t ? Container(new TasksToTourResponse { Tour = s.View(t, c.User.Id) })
                : Fail(400, new ResultContainer<TasksToTourResponse>("The orders could not be made into a tour")));

        // Messages.
        Put("userMessage/{id}/{status}", c =>
        {
            if (!Guid.TryParse(c.Route("id"), out var id) || !Enum.TryParse<UserMessageStatus>(c.Route("status"), true, out var status))
                return Fail(400, new ResultContainer<UserMessage>("Bad id or status"));
            return s.SetStatus(id, status) is { } m ? Container(m) : NotFound<UserMessage>("Message not found");
        });
        Get("userMessage/thread/{threadId}", c =>
            Container(s.MessagesOf(c.User.Id).Where(m => m.ThreadId.ToString() == c.Route("threadId")).ToList()));
        Get("userMessage/tour", c => Container(s.ByTour(c.User.Id, c.QueryGuid("tourId") ?? Guid.Empty, c.QueryGuid("activityId"))));
        Get("v2/userMessage/unread", c =>
            Container(s.ByTour(c.User.Id, c.QueryGuid("tourId") ?? Guid.Empty, c.QueryGuid("activityId")).Where(m => Store.IsUnreadFor(m, c.User.Id)).ToList()));
        Post("userMessage", c =>
        {
            var message = c.Raw<UserMessage>();
            if (string.IsNullOrWhiteSpace(message?.CustomMessage) && message?.StandardMessage == null)
                return Fail(400, new ResultContainer<UserMessage>("The message is empty"));
            return Container(s.AddMessage(message, c.User));
        });
        Post("userMessage/status/{status}", c =>
        {
            if (!Enum.TryParse<UserMessageStatus>(c.Route("status"), true, out var status))
                return Fail(400, new ResultContainer<bool>("Bad status"));
            var ids = c.Raw<UserMessageRequest>()?.Ids ?? new List<Guid>();
            return Container(ids.Select(id => s.SetStatus(id, status)).ToList().All(m => m != null));
        });
        Get("userMessage/threads", c => Container(s.Threads(c.User.Id)));
        Get("userMessageStandard", _ => Container(s.Standards()));

        // While a tour runs.
        Post("traffic", c => Container(s.TrafficNear(c.Raw<TrafficInfoForTourRequest>(), c.User.Id)));
        Post("beacons", c => { s.S.Beacons.Add(JToken.Parse(c.Body)); return Container(true); });
        Post("log", c =>
        {
            s.S.Logs.Add(c.Data<LogEntry>());
            if (s.S.Logs.Count > 500)
                s.S.Logs.RemoveAt(0);
            return Bool(true);
        });

        // Control routes for tests and the example (no credentials).
        Get("_state", _ => Ok(new
        {
            s.S.Tours, s.S.UserMessages, s.S.ImportedTasks, s.S.Arrivals, s.S.Departures, s.S.EcmrConfirmations, s.S.TourUpdates,
            s.S.FollowUpdates, s.S.Beacons, s.S.Logs, s.S.HubConfirmations, HubUsers = hub.Users()
        }), auth: false);
        Post("_push", c =>
        {
            var name = c.Query("user") ?? "";
            HubMessage hubMessage = null;
            try { hubMessage = JToken.Parse(c.Body) is JObject ? c.Raw<HubMessage>() : null; }
            catch (Newtonsoft.Json.JsonException) { }
            hubMessage ??= new HubMessage { Title = "Message", Message = c.Body };
            if (hubMessage.MessageId == Guid.Empty)
                hubMessage.MessageId = Guid.NewGuid();
            return Ok(new { delivered = hub.Push(name, "ShowMessage", hubMessage), message = hubMessage });
        }, auth: false);
        // A new unread message from the control tower to the user on the user's running tour, pushed as the server does.
        Post("_message", c =>
        {
            var user = s.S.Users.FirstOrDefault(u => u.Username.Equals(c.Query("user") ?? "", StringComparison.OrdinalIgnoreCase));
            var tour = s.S.Tours.FirstOrDefault(t => !t.IsDeleted && t.Status == Status.Accepted && t.User?.Id == user?.Id);
            if (tour == null || !Enum.TryParse<UserMessagePriority>(c.Query("priority"), true, out var priority) || string.IsNullOrWhiteSpace(c.Body))
                return Fail(400, new ResultContainer<UserMessage>("A user with a running tour, a priority and a text are needed"));
            var message = s.AddMessage(new UserMessage
            {
                Source = UserMessageSource.CMS, Type = UserMessageType.RouteMessage, Priority = priority, CustomMessage = c.Body,
                ExternalUsername = tour.ControlTowerDisplayName, Receiver = (User)Store.Public(user), Tour = new TourReference { Id = tour.Id }
            }, null);
            return Ok(new { delivered = hub.Push(user.Username, "ShowUserMessage", message), message });
        }, auth: false);
    }
}
