using System;
using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// The main object with Tour details and a list of all activties.
	/// </summary>
	public class PlanningTour
	{
		/// <summary>
		/// Activities starts as an empty list so that new tours can have activities added straight
		/// away.
		/// </summary>
		public PlanningTour()
		{
			this.Activities = new List<PlanningActivity>();
		}

		/// <summary>
		/// Id of the tour
		/// </summary>
		public string TourId { get; set; }

		/// <summary>
		/// Route number of the tour
		/// </summary>
		public string RouteNumber { get; set; }

		/// <summary>
		/// Ixrono-side reference identifying the
		/// carrier for which the tour was created.
		/// </summary>
		public string Department { get; set; }

		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public bool LZV { get; set; }

		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public string PlannedVehicleNumber { get; set; }

		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public string VehicleType { get; set; }

		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public int? VehicleCapacity { get; set; }

		/// <summary>
		/// The main DCs LocationId where the truck is starting and ending
		/// </summary>
		public string DcLocationId { get; set; }

		/// <summary>
		/// The starting date of this planned tour
		/// </summary>
		public DateTime? StartDate { get; set; }
		/// <summary>
		/// The ending date of this planned tour
		/// </summary>
		public DateTime? EndDate { get; set; }

		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public List<PlanningActivity> Activities { get; set; }

		/// <summary>
		/// Indicates if the tour is cancelled at this moment
		/// </summary>
		public bool Cancelled { get; set; }

		/// <summary>
		/// MainCarrier is never initialized and stays null unless it is assigned or deserialized.
		/// </summary>
		public PlanningActor MainCarrier { get; set; }

		/// <summary>
		/// "Super" ToString..
		/// </summary>
		public override string ToString() => $"{this.TourId} (Start: {this.StartDate:s}, PlannedVehicle: {this.PlannedVehicleNumber}, {this.Activities?.Count ?? 0} activities)";
	}
}
