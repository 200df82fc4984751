using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Object with all details on an expected route
	/// </summary>
	public class Route
	{
		/// <summary>
		/// Type of Route
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		public RouteType Type { get; set; }

		/// <summary>
		/// Id of the activity - is 0 for the TourRoute and 1 for the route between cluster 0 and cluster 1
		/// </summary>
		public string ActivityId { get; set; }

		/// <summary>
		/// the list of coordinates which the route must follow
		/// </summary>
		public List<GeoCoordinate> Coordinates { get; set; }

		/// <summary>
		/// "Super" ToString.
		/// </summary>
		public override string ToString() => $"{this.Type} | {this.ActivityId} ({this.Coordinates?.Count ?? 0} coordinates)";
	}
}
