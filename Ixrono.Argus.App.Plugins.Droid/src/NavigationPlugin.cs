/*
 * Opens external navigation apps by starting Android view intents from the current top activity. A
 * single address becomes a geo: query. A coordinate list with an address is normalized so the
 * address comes last, then sent as a Sygic deep link that points to this app's backend itinerary
 * endpoint, built from IRestConfig.Url. Both public methods return false instead of throwing when
 * building or starting the intent fails, for example when no app handles the intent.
 */
using System.Collections.Generic;
using System.Net;
using Android.App;
using Android.Content;
using Android.Net;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.Models;
using System.Linq;

namespace Ixrono.Argus.App.Plugins.Droid
{
    public class NavigationPlugin : INavigationPlugin
    {
        public bool OpenNavigationApp<TViewModel>(Address address, string name)
            where TViewModel : MvxViewModel
        {
            try
            {
                var intent = GetMapsIntent(address);

                GetCurrentActivity().StartActivity(intent);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool OpenNavigationApp<TViewModel>(List<GeoCoordinate> coordinates, Address address, string name)
            where TViewModel : MvxViewModel
        {
            try
            {
                // An empty coordinate list throws inside GetNormalizedWaypoints; the catch below
                // turns that into false.
                var intent = GetSygicIntent(coordinates, address, name);

                GetCurrentActivity().StartActivity(intent);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static Android.App.Activity GetCurrentActivity()
        {
            return Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
        }

        /// <summary>
        /// Latitude comes first even though longitude is the first parameter. Invariant culture
        /// keeps the decimal point. For example, longitude 4.9 and latitude 52.37 give "52.37,4.9".
        /// </summary>
        private static string GetLocationText(double longitude, double latitude)
        {
            return latitude.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                   "," + longitude.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private static string GetLocationText(Address address)
        {
            // URL-encodes the comma-joined address parts so the text is safe in a query string.
            return WebUtility.UrlEncode(address.AddressLine + "," + address.PostalCode + "," +
                                        address.City + "," + address.Country);
        }

        private Intent GetMapsIntent(Address address)
        {
            double longitude = address?.Longitude ?? 0;
            double latitude = address?.Latitude ?? 0;
            // A 0,0 coordinate pair counts as no coordinates, so the map searches by address text
            // instead.
            string locationText = longitude == 0 && latitude == 0
                ? GetLocationText(address)
                : GetLocationText(longitude, latitude);

            return new Intent(Intent.ActionView,
                Uri.Parse("geo:0,0?q=" + locationText));
        }

        /// <summary>
        /// Builds a Google Maps directions URL. The last normalized coordinate is the destination,
        /// and all earlier ones are joined with "|" as waypoints.
        /// </summary>
        private Intent GetMapsIntent(IReadOnlyCollection<GeoCoordinate> coordinates, Address address)
        {
            var normalizedCoordinates = GetNormalizedWaypoints(coordinates, address);

            var destinationCoordinate = normalizedCoordinates.Last();
            var waypointCoordinates = normalizedCoordinates.Take(normalizedCoordinates.Count - 1);

            string destination = GetLocationText(destinationCoordinate.Longitude,
                destinationCoordinate.Latitude);
            string waypoints = string.Join("|", waypointCoordinates.Select(x =>
                GetLocationText(x.Longitude, x.Latitude)));

            var url = "https://www.google.com/maps/dir/?api=1" +
                      "&destination=" + destination + "&waypoints=" + waypoints;

            var intent = new Intent(Intent.ActionView, Uri.Parse(url));

            // Restricts the intent to the Google Maps package, so only that app can handle it.
            intent.SetPackage("com.google.android.apps.maps");

            return intent;
        }

        private Intent GetSygicIntent(IReadOnlyCollection<GeoCoordinate> coordinates, Address address, string name)
        {
            var normalizedCoordinates = GetNormalizedWaypoints(coordinates, address);
            // Each coordinate becomes a "coords=" query parameter, serialized by SerializeToText
            // with argument 5.
            var parameters = normalizedCoordinates
                .Select(x => "coords=" + x.SerializeToText(5));

            var serializedData = "?name=" + Uri.Encode(name) + "&" + string.Join("&", parameters);

            var restConfig = Mvx.IoCProvider.Resolve<IRestConfig>();
            var getRouteApiUrl = $"{restConfig.Url}/request/external/sygic-itinerary{serializedData}";

            // The whole backend URL is encoded a second time, so its own query string stays intact
            // inside the pipe-separated deep link.
            var navigationUrl = $"com.sygic.aura://route_download|{Uri.Encode(getRouteApiUrl)}|sif";

            var intent = new Intent(Intent.ActionView, Uri.Parse(navigationUrl));

            return intent;
        }

        private static List<GeoCoordinate> GetNormalizedWaypoints(IReadOnlyCollection<GeoCoordinate> coordinates, Address address)
        {
            var destinationCoordinate = coordinates.Last(); // last waypoint needs to be the destination
            // The address is appended only when its coordinates are non-zero and both its
            // longitude and latitude differ from the last waypoint's. For example, last waypoint
            // (52.0, 4.0) and address (52.0, 4.5) share the latitude, so nothing is appended.
            var notAtDestination = address.Longitude != 0 && address.Latitude != 0 &&
                                   destinationCoordinate.Longitude != address.Longitude &&
                                   destinationCoordinate.Latitude != address.Latitude;

            if (notAtDestination)
            {
                // Both branches return a new list, so callers never change the input collection.
                var coordinatesList = coordinates.Select(x => x).ToList();
                coordinatesList.Add(new GeoCoordinate
                {
                    Latitude = address.Latitude,
                    Longitude = address.Longitude
                });
                return coordinatesList;
            }
            else
            {
                return coordinates.ToList();
            }
        }
    }
}
