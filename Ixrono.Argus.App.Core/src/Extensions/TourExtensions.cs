using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.Requests;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixrono.Argus.App.Core.Extensions
{
    public static class TourExtensions
    {
        public static string GetVehicleNumber(this Tour tour)
        {
            // RouteNumber must not be null. For "A|B|V12" and TourId "T1" the result is "V12 -
            // T1". With fewer than three segments only TourId is returned.
            var result = tour.RouteNumber.Split('|');
            if (result.Length > 2)
            {
                return result[2] + " - " + tour.TourId;
            }
            return tour.TourId;
        }

        /// <summary>
        /// Adds the tours to the existing collection followed by a tourheader
        /// </summary>
        /// <param name="collection">List of tourItemViewModels</param>
        /// <param name="tours">Enumerable of Tours</param>
        /// <param name="headerText">Text of the tourheader</param>
        /// <param name="mainViewModel">MainViewModel passed to the tour items</param>
        /// <returns>nothing</returns>
        public static void AddToCollection(this List<TourItemViewModel> collection, IEnumerable<Tour> tours, string headerText, MainViewModel mainViewModel)
        {
            // The header is added only when there is at least one tour. Tours is enumerated twice,
            // so a lazy query runs twice.
            if (!tours.Any())
                return;

            collection.Add(TourItemViewModel.GetTourHeader(headerText));
            foreach (var tour in tours)
            {
                collection.Add(TourItemViewModel.GetTourItem(tour, mainViewModel));
            }
        }

        public static TrafficInfoForTourRequest ConvertToRequest(this List<Tour> tours, Location lastKnownLocation, Guid userId, Guid vehicleId)
        {
            // The request carries each tour's Id, not its TourId.
            return new TrafficInfoForTourRequest()
            {
                TourIds = tours.Select(x => x.Id).ToList(),
                UserId = userId,
                VehicleId = vehicleId,
                Location = lastKnownLocation
            };
        }
    }
}
