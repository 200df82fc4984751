using System;
using System.Collections.Generic;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Tour record as exchanged with the service. Its Id comes from BaseModel and is what
	/// TourReference copies.
	/// </summary>
	public class Tour : BaseModel
	{
		/// <summary>
		/// Only this constructor creates the Activities list.
		/// </summary>
		public Tour()
		{
			this.Activities = new List<Activity>();
		}

		/// <summary>
		/// This constructor leaves Activities null, so callers must guard against null before
		/// adding activities.
		/// </summary>
		public Tour(string tourId)
		{
			this.TourId = tourId;
		}



		/// <summary>
		/// Because the tour might not have a datetime when the request was initiated, 
		/// we always will return the current requesttimestamp. This is to prevent caching issues
		/// where the tour are not properly updated in the interface. Never use this timestamp
		/// for business logic purposes (only as read-only value).
		/// </summary>
		public DateTime RequestTimestamp { get { return DateTime.Now; } }

		/// <summary>
		/// Tour identifier
		/// </summary>
		public string TourId { get; set; }
		/// <summary>
		/// Reference for carrier (alfa-numeric)
		/// </summary>
		public string RouteNumber { get; set; }
		/// <summary>
		/// The VehicleType of this tour. often: { '', 'CURTAIN', 'FRIGO', 'PESO', 'TAUTLINER', 'OPLEGGER', 'OPLEGGER KOELWAGENCOMBI', 'KOELWAGENCOMBI', 'CASSETTE' }
		/// </summary>
		public string VehicleType { get; set; }
		/// <summary>
		/// Code of the department (alpah-numeric)
		/// </summary>
		public string Department { get; set; }
		/// <summary>
		/// Planned vehicle of tour (alpha-numeric)
		/// </summary>
		public string PlannedVehicleNumber { get; set; }
		/// <summary>
		/// Vehicle Id of the inserted Vehicle.VehicleId when the tour was updated (You can only assign pre-defined
		/// vehicles to a tour, so the PlannedVehicleNumber must match one of the Code or LicensePlate fields)
		/// </summary>
		public string VehicleId { get; set; }
		/// <summary>
		/// Represents the overall status of the tour, for example Planned, Uploaded, Ongoing, Finished
		/// </summary>
		public Status Status { get; set; }

		/// <summary>
		/// status for UI
		/// </summary>
		public ActivityStatus ActivityStatus { get; set; }

		/// <summary>
		/// Date of the tour
		/// </summary>
		public DateTime? Date { get; set; }
		/// <summary>
		/// End Date of the tour
		/// </summary>
		public DateTime? EndDate { get; set; }
		/// <summary>
		/// Creation date
		/// </summary>
		public DateTime? Created { get; set; }
		/// <summary>
		/// date of latest update
		/// </summary>
		public DateTime? LastUpdated { get; set; }
		/// <summary>
		/// Vehicle object containing characteristics about the configured vehicle
		/// </summary>
		public Vehicle Vehicle { get; set; }
		/// <summary>
		/// The user who is assigned to this tour
		/// </summary>
		public User User { get; set; }
		/// <summary>
		/// Indicates if this tour is cancelled
		/// </summary>
		public bool IsCancelled { get; set; }
		/// <summary>
		/// Id of the Control Tower, the carrier gets from this customer
		/// </summary>
		public Guid ControlTowerId { get; set; }
		/// <summary>
		/// Display name of the control tower
		/// </summary>
		public string ControlTowerDisplayName { get; set; }
		/// <summary>
		/// Collection of activities associated with this tour
		/// </summary>
		public List<Activity> Activities { get; set; }

		/// <summary>
		/// Indicates if the tour was updated since the last retrieval
		/// </summary>
		public bool IsMutated { get; set; }

		/// <summary>
		/// Indicates if the tour has the finished status
		/// </summary>
		public bool IsFinished { get; set; }

		/// <summary>
		/// Print remarks added by planning
		/// </summary>
		public List<ActivityRemark> ActivityRemarks { get; set; }

		/// <summary>
		/// If the Control Tower is set to Single Shipments on activities, then this field will be set to true
		/// </summary>
		public bool SingleShipmentsOnActivities { get; set; }

		/// <summary>
		/// Is true for a customer specific situation
		/// </summary>
		public bool IsEcmrProcess { get; set; }

		/// <summary>
		/// Stays false unless it is set. It is independent of IsCancelled and IsFinished, so any
		/// combination of the three is possible.
		/// </summary>
		public bool IsDeleted { get; set; } = false;

		/// <summary>
		/// If this field is set to true, then the driver of this tour also updated the tour (via OpTransporter - if model is Update or UpdateEx)
		/// </summary>
		public bool IsUserFromTourUpdates { get; set; } = false;

		/// <summary>
		/// "Super" ToString.
		/// </summary>
		public override string ToString() => $"{this.TourId} (Start: {this.Date:s}, Status: {this.Status}, {this.Activities?.Count ?? 0} activities)";
	}
}
