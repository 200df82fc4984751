using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.Models;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Services.Rest;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.Utils;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Plugin.File;
using MvvmCross.Plugin.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Ixrono.Argus.Tests
{
    /// <summary>
    /// Rules of the app core (006) that the jobs rest on, run through its own classes.
    /// </summary>
    [Collection("Mvx")]
    public class CoreRulesTests
    {
        [Fact]
        public void EnvironmentUrlIsSplitAtItsLastSlashAndANewOneGetsANewClient()
        {
            var config = new RestConfig { Environment = "http://127.0.0.1:5000/acc " };
            Assert.Equal("http://127.0.0.1:5000", config.Url);
            Assert.Equal("acc", config.Environment);
            var client = config.GetClient();
            Assert.Same(client, config.GetClient());
            Assert.Equal(new Uri("http://127.0.0.1:5000"), client.BaseUrl);

            config.Environment = "http://10.0.0.1/sub/prod";
            Assert.Equal("http://10.0.0.1/sub", config.Url);
            Assert.Equal("prod", config.Environment);
            Assert.NotSame(client, config.GetClient());
        }

        [Fact]
        public void StorageKeysFollowTheTypeAndACachedObjectWinsOverItsFile()
        {
            var root = NewFolder();
            var fileStore = new MvxFileStore(root);
            var storage = new FileStorageService(fileStore, new MvxJsonConverter());

            Assert.True(storage.StoreObject(new List<Tour> { new Tour { TourId = "T1" } }));
            Assert.True(File.Exists(Path.Combine(root, "A2T", "Tour.json")));
            Assert.Equal("T1", storage.RetrieveObject<List<Tour>>().Single().TourId);

            var settings = new InternalSettings { AutoAcceptScannedTours = true };
            storage.StoreObject(settings, enableCaching: true);
            fileStore.WriteFile("A2T/InternalSettings.json", "{}");
            Assert.Same(settings, storage.RetrieveObject<InternalSettings>());
            var fallback = new Vehicle();
            Assert.Same(fallback, storage.RetrieveObject("missing", fallback));

            storage.StoreBoolean(StorageKeys.EulaAccepted, true);
            Assert.True(storage.RetrieveBoolean("eulaAccepted"));
            Assert.False(storage.RetrieveBoolean("unknown"));
        }

        [Fact]
        public async Task QueuedPostsLeaveTheQueueOnlyWhenTheServerAnswersTrue()
        {
            using (var server = new ValueServer())
            {
                MvxIoCProvider.Initialize();
                var storage = new FileStorageService(new MvxFileStore(NewFolder()), new MvxJsonConverter());
                Mvx.IoCProvider.RegisterSingleton<IFileStorageService>(storage);
                Mvx.IoCProvider.RegisterSingleton<IAppInfoPlugin>((IAppInfoPlugin)null);
                Mvx.IoCProvider.RegisterSingleton<IDeviceInfoPlugin>((IDeviceInfoPlugin)null);
                Mvx.IoCProvider.RegisterSingleton<IRestConfig>(new RestConfig
                {
                    Environment = server.Url + "env",
                    Credentials = new NetworkCredential("driver", "secret")
                });
                Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ILogRestService, LogRestService>();
                var cargoService = new CargoRestService();

                // Refused items stay queued; items older than a day are dropped unsent.
                Assert.True(await cargoService.AddCargo(new Cargo { Reference = "kept" }));
                Assert.True(await cargoService.AddCargo(new Cargo { Reference = "stale", TimeStamp = DateTime.Now.AddDays(-2) }));
                Assert.Equal(new[] { "kept" }, storage.RetrieveObject<List<Cargo>>("Cargo").Select(x => x.Reference));

                // Accepted items leave the queue, newest sent first.
                server.Answer = true;
                Assert.True(await cargoService.AddCargo(new Cargo { Reference = "new" }));
                Assert.Empty(storage.RetrieveObject<List<Cargo>>("Cargo"));
                Assert.Equal(new[] { "kept", "kept", "new", "kept" }, server.Received);
            }
        }

        [Fact]
        public void ClearBackstackHintNamesTheViewOfItsViewModel()
        {
            Assert.Equal("MainView", new ClearBackstackHint().View);
            Assert.Equal("TourDetailsView", new ClearBackstackHint("TourDetailsViewModel").View);
        }

        [Fact]
        public void Md5FingerPrintIsTheHexDigest()
        {
            Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", Crypto.ConvertToMd5(""));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Crypto.ConvertToMd5("abc"));
        }

        private static string NewFolder()
        {
            var path = Path.Combine(Path.GetTempPath(), "argus-core-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// Answers every POST to /env/activity/cargo/add with {"value": Answer} and records each
        /// posted cargo reference.
        /// </summary>
        private sealed class ValueServer : IDisposable
        {
            private readonly HttpListener _listener = new HttpListener();

            public ValueServer()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                var port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = $"http://127.0.0.1:{port}/";
                _listener.Prefixes.Add(Url);
                _listener.Start();
                Task.Run(Serve);
            }

            public string Url { get; }
            public bool Answer { get; set; }
            public List<string> Received { get; } = new List<string>();

            private async Task Serve()
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await _listener.GetContextAsync();
                    }
                    catch
                    {
                        return;
                    }

                    var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    if (context.Request.Url.AbsolutePath == "/env/activity/cargo/add")
                        lock (Received)
                            Received.Add((string)JObject.Parse(body)["Data"]["Reference"]);

                    var answer = System.Text.Encoding.UTF8.GetBytes("{\"value\": " + (Answer ? "true" : "false") + "}");
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            }

            public void Dispose() => _listener.Close();
        }
    }
}
