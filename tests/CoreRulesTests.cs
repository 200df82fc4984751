/*
 * Checks core rules through the app's own classes: how RestConfig splits an environment URL and
 * keeps its client, how FileStorageService names, caches and deletes what it stores, that a
 * lock-free cache can count while another thread adds, and that AddSafe accepts a null collection.
 * The "Mvx" collection makes xUnit run these tests one at a time with the other classes in it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Models;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Core.Utils;
using Ixrono.Argus.Models;
using MvvmCross.Plugin.File;
using MvvmCross.Plugin.Json;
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

            // With two path segments only the last becomes the environment, and the changed value
            // makes GetClient build a new client.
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
            // A list is stored under its element type's name: List<Tour> goes to A2T/Tour.json.
            Assert.True(File.Exists(Path.Combine(root, "A2T", "Tour.json")));
            Assert.Equal("T1", storage.RetrieveObject<List<Tour>>().Single().TourId);

            var settings = new InternalSettings { AutoAcceptScannedTours = true };
            storage.StoreObject(settings, enableCaching: true);
            // The file is overwritten behind the storage; the read still returns the very object
            // cached when it was stored.
            fileStore.WriteFile("A2T/InternalSettings.json", "{}");
            Assert.Same(settings, storage.RetrieveObject<InternalSettings>());
            // After deleting by key the read gives null, so the cached object is gone as well.
            storage.DeleteObject(nameof(InternalSettings));
            Assert.Null(storage.RetrieveObject<InternalSettings>());
            var fallback = new Vehicle();
            Assert.Same(fallback, storage.RetrieveObject("missing", fallback));

            // StorageKeys.EulaAccepted reads back under the literal "eulaAccepted"; a key never
            // stored reads as false.
            storage.StoreBoolean(StorageKeys.EulaAccepted, true);
            Assert.True(storage.RetrieveBoolean("eulaAccepted"));
            Assert.False(storage.RetrieveBoolean("unknown"));
        }

        [Fact]
        public void ALockFreeCacheCountsWhileAnotherThreadAddsAnEntry()
        {
            var cache = Cache<string, int>.FastNoLock();
            cache.AddOrUpdate("a", 1);
            cache.AddOrUpdate("b", 2);
            var added = false;
            // The filter runs while the entries are counted; another thread adds an entry meanwhile.
            Assert.Equal(2, cache.Count(e =>
            {
                if (!added)
                {
                    added = true;
                    // Wait blocks the counting thread until the add ends, so the count must not
                    // hold anything the add needs. "c" holds 0, which the filter rejects, so the
                    // total is 2 whether the count sees it or not.
                    Task.Run(() => cache.AddOrUpdate("c", 0)).Wait();
                }
                return e.Value > 0;
            }));
        }

        [Fact]
        public void AddSafeOnNoCollectionGivesAListHoldingTheItem()
        {
            ICollection<string> none = null;
            Assert.Equal(new[] { "x" }, none.AddSafe("x"));
        }

        private static string NewFolder()
        {
            var path = Path.Combine(Path.GetTempPath(), "argus-core-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
