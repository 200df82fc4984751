/*
 * Feeds a map screen with tour location data. Init reads the next activity location and the future
 * locations from the temporary cache. OnResume loads the stored tour session updates and
 * subscribes to UpdateService's new-location event. Each new location is appended to TourUpdates
 * and signalled through Changed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class MapViewModel : ViewModelSocketBase
    {
        private List<TourUpdate> _tourUpdates;

        public List<TourUpdate> TourUpdates
        {
            get => _tourUpdates;
            set => this.SetProperty(() => TourUpdates, ref _tourUpdates, value);
        }

        public Location NextActivityLocation { get; set; }

        public bool Changed { get; set; }

        public List<Location> FutureLocations { get; set; }

        public void Init()
        {
            var temporaryCacheService = Mvx.IoCProvider.Resolve<ITemporaryCacheService>();
            NextActivityLocation = temporaryCacheService.RetrieveFromCache<Location>(CacheKeys.NextActivityLocation);
            // When the cache has no future locations, the current value of FutureLocations is
            // kept.
            FutureLocations = temporaryCacheService.RetrieveFromCache<List<Location>>(CacheKeys.FutureLocations) ?? FutureLocations;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Falls back to an empty list when nothing is stored, so ReceivedNewLocation can
            // always append.
            TourUpdates = Mvx.IoCProvider.Resolve<IFileStorageService>().RetrieveObject(StorageKeys.TourSessionUpdates, new List<TourUpdate>(), false);
            // Subscribed on resume, once however often the screen resumes; removed on back and
            // when the view is destroyed for good.
            UpdateService.ReceivedNewLocation -= ReceivedNewLocation;
            UpdateService.ReceivedNewLocation += ReceivedNewLocation;
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            // Only a finishing destroy unsubscribes; if the view is destroyed but not finishing,
            // the handler stays attached.
            if (viewFinishing)
            {
                UpdateService.ReceivedNewLocation -= ReceivedNewLocation;
            }
        }

        public override async Task<bool> OnBackPressed()
        {
            UpdateService.ReceivedNewLocation -= ReceivedNewLocation;

            return await base.OnBackPressed();
        }

        public void ReceivedNewLocation(Location location)
        {
            // Adds to the existing list in place, so the TourUpdates setter never fires; raising
            // Changed is what tells the view to redraw.
            TourUpdates.Add(new TourUpdate { Location = location });
            RaisePropertyChanged(() => Changed);
        }

        public class VMParameter
        {
            public float Latitude { get; set; }
            public float Longitude { get; set; }
        }
    }
}
