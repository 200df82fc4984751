using System;
using System.Collections.Generic;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Object with all details of the activity
	/// </summary>
	public class PlanningActivity
	{
		/// <summary>
		/// Shipments starts as an empty list so that a new activity can have items added without a
		/// null check.
		/// </summary>
		public PlanningActivity()
		{
			this.Shipments = new List<PlanningShipment>();
		}

		/// <summary>
		/// Because the activity might not have a datetime when the request was initiated, 
		/// we always will return the current requesttimestamp. This is to prevent caching issues
		/// where the activities are not properly updated in the interface. Never use this timestamp
		/// for business logic purposes (only as read-only value).
		/// </summary>
		public DateTime RequestTimestamp { get { return DateTime.Now; } }

		/// <summary>
		/// activityId of the activity
		/// </summary>
		public string ActivityId { get; set; }
		/// <summary>
		/// Sequence has no range check and is not kept unique by this class.
		/// </summary>
		public int Sequence { get; set; }
		/// <summary>
		/// The activity label is a friendly name of the activity, that is displayed in the interface
		/// </summary>
		public string ActivityLabel { get; set; }
		/// <summary>
		/// The ID of the physical location
		/// </summary>
		public string LocationId { get; set; }
		/// <summary>
		/// The planned distance in kilometers
		/// </summary>
		public int PlannedDistance { get; set; }
		/// <summary>
		/// The type of activity
		/// </summary>
		public ActivityType ActivityType { get; set; }
		/// <summary>
		/// Optional notes for this activity
		/// </summary>
		public string Notes { get; set; }
		/// <summary>
		/// The time (also the date) when the transporter is expected to arrive at the location
		/// </summary>
		public DateTime PlannedStartDateTime { get; set; }

		/// <summary>
		/// The time (also the date) when the transporter is expected to have completed this activity
		/// </summary>
		public DateTime PlannedEndDateTime { get; set; }
		/// <summary>
		/// Only available after the tour calculation. This is the planned arrival datetime of the driver.
		/// </summary>
		public DateTime? ArrivalAfter { get; set; }
		/// <summary>
		/// Only available after the tour calculation. This is the departure time before the drivers leaves.
		/// </summary>
		public DateTime? DepartureBefore { get; set; }
		/// <summary>
		/// Indicates if this activity was supplied as cancelled.
		/// </summary>
		public bool Cancelled { get; set; }
		/// <summary>
		/// All the associated shipments to this activity
		/// </summary>
		public List<PlanningShipment> Shipments { get; set; }

		/// <summary>
		/// "Super" ToString
		/// </summary>
		public override string ToString() => $"{this.ActivityLabel} ({this.PlannedStartDateTime:s}, Cancelled: {this.Cancelled}, {this.Shipments?.Count ?? 0} shipments)";
	}
}
