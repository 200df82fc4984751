using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Object which conveys an extended Tour with live data
	/// </summary>
	public class TourWithMeasurements : Tour
	{
		/// <summary>
		/// Longitude
		/// </summary>
		public double Longitude { get; set; }
		/// <summary>
		/// Latitude
		/// </summary>
		public double Latitude { get; set; }
		/// <summary>
		/// Speed
		///
		/// In calculations there is a threshold of 2km/h, so the amount indicates if the vehicle is moving and thus on its way.
		/// </summary>
		public double Speed { get; set; }
		/// <summary>
		/// Bearing
		/// </summary>
		public double? Bearing { get; set; }
		/// <summary>
		/// Timestamp of the last update
		/// </summary>
		public DateTime? LatestTimeStamp { get; set; }
        /// <summary>
        /// The last 10 updates
        /// </summary>
		public List<UpdateGeo> PreviousUpdates { get; set; }

		/// <summary>
		/// The Score and the calculation per tour
		/// </summary>
		public Score Score { get; set; }

		/// <summary>
		/// The LiveStatus of this tour
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		public LiveUpdateStatus UpdateStatus { get; set; }
	}
}
