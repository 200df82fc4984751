// Stands in for the control-tower server, which can't be had here: its ASP.NET SignalR 2 hub
// "TruckLinkHub" over the long-polling transport, as the SignalR 2 client speaks it
// (negotiate, connect, start, poll, send, abort, reconnect, ping under /{env}/signalr/).
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ixrono.Argus.Stubs.Server;

public class Hub
{
    public const string Name = "TruckLinkHub";
    /// <summary>How long a poll waits for a message before answering empty.</summary>
    public static TimeSpan PollWait = TimeSpan.FromSeconds(20);

    private class Connection
    {
        public string Id;
        public string HubName = Name;
        public string User;
        public long Cursor;
        public DateTime LastSeen = DateTime.UtcNow;
        public readonly List<(long Id, JObject Message)> Pending = new();
        public SemaphoreSlim Signal = new(0);
    }

    private readonly Dictionary<string, Connection> _connections = new();
    private readonly Store _store;

    public Hub(Store store) => _store = store;

    public List<string> Users()
    {
        lock (_connections)
            return _connections.Values.Where(c => c.User != null).Select(c => c.User).Distinct().ToList();
    }

    /// <summary>Queues a hub call for every connection registered under the user name; returns how many.</summary>
    public int Push(string user, string method, object argument)
    {
        var arg = JToken.Parse(Store.Serialize(argument));
        lock (_connections)
        {
            var targets = _connections.Values.Where(c => string.Equals(c.User, user, StringComparison.OrdinalIgnoreCase)).ToList();
            foreach (var c in targets)
            {
                c.Pending.Add((++c.Cursor, new JObject { ["H"] = c.HubName, ["M"] = method, ["A"] = new JArray(arg) }));
                c.Signal.Release();
            }
            return targets.Count;
        }
    }

    public void Map(WebApplication app)
    {
        app.MapGet("/{env}/signalr/negotiate", Negotiate);
        app.MapGet("/{env}/signalr/ping", () => Json(new JObject { ["Response"] = "pong" }));
        foreach (var action in new[] { "connect", "reconnect", "poll", "start", "send", "abort" })
            app.MapMethods("/{env}/signalr/" + action, new[] { "GET", "POST" }, (Delegate)((HttpContext c) => Transport(c, action)));
    }

    private static IResult Json(JToken body) => Results.Text(body.ToString(Formatting.None), "application/json; charset=utf-8");

    private IResult Negotiate(HttpContext c, string env)
    {
        var connection = new Connection { Id = Guid.NewGuid().ToString() };
        var hubs = c.Request.Query["connectionData"].FirstOrDefault();
        if (hubs != null && JToken.Parse(hubs) is JArray { Count: > 0 } list && (list[0] as JObject)?.GetValue("name", StringComparison.OrdinalIgnoreCase) is { } hubName)
            connection.HubName = hubName.ToString();
        lock (_connections)
        {
            // Idle connections are dropped only here, when a later negotiate arrives and they have
            // gone five minutes unseen, whereas ASP.NET SignalR ends a connection once it has been
            // without a transport for the disconnect timeout it advertises (30 seconds below).
            foreach (var old in _connections.Values.Where(x => DateTime.UtcNow - x.LastSeen > TimeSpan.FromMinutes(5)).ToList())
                _connections.Remove(old.Id);
            _connections[connection.Id] = connection;
        }
        // The connection token is the bare connection id, where ASP.NET SignalR hands out a
        // protected token built from the id and the caller's identity, and TryWebSockets is always
        // false, so clients never try WebSockets first.
        return Json(new JObject
        {
            ["Url"] = $"/{env}/signalr", ["ConnectionToken"] = connection.Id, ["ConnectionId"] = connection.Id,
            ["KeepAliveTimeout"] = 20.0, ["DisconnectTimeout"] = 30.0, ["ConnectionTimeout"] = 110.0, ["TryWebSockets"] = false,
            ["ProtocolVersion"] = c.Request.Query["clientProtocol"].FirstOrDefault() ?? "1.5", ["TransportConnectTimeout"] = 5.0, ["LongPollDelay"] = 0.0
        });
    }

    private async Task<IResult> Transport(HttpContext c, string action)
    {
        // The client posts its form (data=...) without a content type, so the body is read as one.
        var form = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(await new StreamReader(c.Request.Body).ReadToEndAsync());
        string Param(string name) => c.Request.Query[name].FirstOrDefault() ?? (form.TryGetValue(name, out StringValues v) ? v.FirstOrDefault() : null);

        Connection connection;
        lock (_connections)
            _connections.TryGetValue(Param("connectionToken") ?? "", out connection);
        if (connection == null)
            return Results.StatusCode(action == "abort" ? 200 : 400);
        connection.LastSeen = DateTime.UtcNow;

        switch (action)
        {
            case "connect" when Param("transport") != "longPolling":
                // Only long polling is served; other transports are refused so the client falls back.
                return Results.StatusCode(400);
            case "connect":
                return Json(new JObject { ["C"] = Cursor(connection), ["S"] = 1, ["M"] = new JArray() });
            case "start":
                return Json(new JObject { ["Response"] = "started" });
            case "abort":
                lock (_connections)
                    _connections.Remove(connection.Id);
                connection.Signal.Release();
                return Results.Ok();
            case "send":
                return Json(Invoke(connection, JObject.Parse(Param("data") ?? "{}")));
            default:
                var seen = long.TryParse(Param("messageId"), out var id) ? id : 0;
                var stopping = c.RequestServices.GetRequiredService<IHostApplicationLifetime>().ApplicationStopping;
                using (var cancel = CancellationTokenSource.CreateLinkedTokenSource(c.RequestAborted, stopping))
                    return Json(await Poll(connection, seen, action == "reconnect" ? TimeSpan.Zero : PollWait, cancel.Token));
        }
    }

    private string Cursor(Connection connection)
    {
        lock (_connections)
            return connection.Cursor.ToString();
    }

    /// <summary>Answers with the messages after the client's cursor, waiting for one when there are none.</summary>
    private async Task<JObject> Poll(Connection connection, long seen, TimeSpan wait, CancellationToken aborted)
    {
        // An empty poll is answered after PollWait (20 seconds unless changed), and a reconnect
        // answers at once, whereas ASP.NET SignalR holds a long poll open for up to the advertised
        // ConnectionTimeout of 110 seconds.
        var until = DateTime.UtcNow + wait;
        while (true)
        {
            lock (_connections)
            {
                connection.Pending.RemoveAll(p => p.Id <= seen);
                if (connection.Pending.Count > 0 || !_connections.ContainsKey(connection.Id) || DateTime.UtcNow >= until)
                    return new JObject { ["C"] = connection.Cursor.ToString(), ["M"] = new JArray(connection.Pending.Select(p => p.Message)) };
            }
            try
            {
                await connection.Signal.WaitAsync(TimeSpan.FromTicks(Math.Max(0, (until - DateTime.UtcNow).Ticks)), aborted);
            }
            catch (OperationCanceledException)
            {
                return new JObject { ["C"] = Cursor(connection), ["M"] = new JArray() };
            }
        }
    }

    /// <summary>Runs a client-to-server hub call: Register(userName) and ReceiveConfirmation(userName, messageId).</summary>
    private JObject Invoke(Connection connection, JObject call)
    {
        var id = call["I"]?.ToString();
        var args = call["A"] as JArray ?? new JArray();
        switch (call["M"]?.ToString().ToLowerInvariant())
        {
            case "register":
                lock (_connections)
                    connection.User = args.FirstOrDefault()?.ToString();
                return new JObject { ["I"] = id };
            case "receiveconfirmation":
                lock (_store)
                    _store.S.HubConfirmations.Add(new JObject
                    {
                        ["user"] = args.ElementAtOrDefault(0), ["messageId"] = args.ElementAtOrDefault(1), ["received"] = DateTime.Now
                    });
                return new JObject { ["I"] = id };
            default:
                return new JObject { ["I"] = id, ["E"] = $"'{call["M"]}' method could not be resolved." };
        }
    }
}
