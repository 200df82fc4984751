using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Ixrono.Argus.Tests
{
    /// <summary>A server on loopback that holds each request of a route until the test answers it, to see what the app does while a call is under way.</summary>
    internal sealed class HeldServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private Task<HttpListenerContext> _next;

        public string Url { get; }

        public HeldServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
        }

        /// <summary>The next request whose path ends with route, with its body, or nulls after the seconds; other requests are answered 404.</summary>
        public async Task<(HttpListenerContext Context, string Body)> Next(string route, double seconds = 10)
        {
            while (true)
            {
                // A wait that timed out keeps its request for the next call.
                _next ??= _listener.GetContextAsync();
                if (await Task.WhenAny(_next, Task.Delay(TimeSpan.FromSeconds(seconds))) != _next)
                    return (null, null);
                var context = await _next;
                _next = null;
                if (context.Request.Url!.AbsolutePath.EndsWith(route))
                    return (context, await new StreamReader(context.Request.InputStream).ReadToEndAsync());
                context.Response.StatusCode = 404;
                context.Response.Close();
            }
        }

        /// <summary>Answers 200 with the JSON.</summary>
        public static void Answer(HttpListenerContext context, string json)
        {
            context.Response.ContentType = "application/json";
            context.Response.Close(Encoding.UTF8.GetBytes(json), false);
        }

        public void Dispose() => _listener.Close();
    }
}
