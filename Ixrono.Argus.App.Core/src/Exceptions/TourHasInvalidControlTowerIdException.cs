using System;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.Exceptions
{
    /// <summary>
    /// Raised for a tour with an invalid control tower, with its message built from the tour's
    /// TourId. The overridden ToString returns only the tour's Id, TourId and ControlTowerId, with
    /// no message or stack trace.
    /// </summary>
    public class TourHasInvalidControlTowerIdException : ArgumentNullException
    {
        private readonly Tour _tour;

        private const string TourInvalidMessage = "Tour {0} has an invalid controltower";

        /// <summary>
        /// The null passes no parameter name to ArgumentNullException.
        /// </summary>
        public TourHasInvalidControlTowerIdException(Tour tour)
            : base(null, string.Format(TourInvalidMessage, tour.TourId))
        {
            _tour = tour;
        }

        public override string ToString()
        {
            return $"ID: {_tour.Id} | TourId: {_tour.TourId} | ControlTowerId: {_tour.ControlTowerId}";
        }
    }
}
