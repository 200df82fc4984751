using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Class that is returned when you call GetRoute for a tour. It contains all the route objects for this tour. If a tour
	/// consists of 3 activities, then there are routes from: startDC - act1 - act2 - act3 - endDC. This might be 4 or 5 routes in 
	/// the collection for this tour.
	/// </summary>
	public class RouteInformation
	{
		/// <summary>
		/// List of all routes for the requested tour. It might contain 4 or 5 routes.
		/// </summary>
		public List<Route> Routes { get; set; } = new List<Route>();

		/// <summary>
		/// The name of the carrier
		/// </summary>
		public string CarrierName { get; set; }

		/// <summary>
		/// The tourId (as reference) for this list of routes
		/// </summary>
		public string TourId { get; set; }
	}
}
