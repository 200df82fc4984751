using System;

namespace Ixrono.Argus.Models
{
    /// <summary>
    /// To reference to an given Tour within another.
    /// </summary>
    public class TourReference
    {
		/// <summary>
		/// Id holds the BaseModel Id of the tour, which is not the same as the TourId string.
		/// </summary>
		public Guid Id { get; set; }

		public string TourId { get; set; }

		public Guid ControlTowerId { get; set; }

        /// <summary>
        /// Create TourReference from Tour
        /// </summary>
        /// <returns></returns>
        public static TourReference FromTour (Tour tour)
        {
            // A null tour gives a null reference instead of an exception.
            if (tour == null) return null;
            // Copies only the three identifying members; status, activities and everything else
            // are dropped.
            return new TourReference
            {
                Id = tour.Id,
                TourId = tour.TourId,
                ControlTowerId = tour.ControlTowerId,
            };
        }

        /// <summary>
        /// Create Tour from TourReference
        /// </summary>
        /// <returns></returns>
        public static Tour FromReference(TourReference reference)
        {
            // A null reference gives a null tour.
            if (reference == null) return null;
            // The new tour is built with the parameterless constructor, so Activities is an empty
            // list and every other member has its default.
            return new Tour
            {
                Id = reference.Id,
                TourId = reference.TourId,
                ControlTowerId = reference.ControlTowerId,
            };
        }

        public override string ToString() => $"Id: {this.Id} | TourId: {this.TourId} | ControlTowerId: {this.ControlTowerId}";
	}
}
