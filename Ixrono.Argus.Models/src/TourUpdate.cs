using System;
using System.Collections.Generic;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// The main object when updating a tour
	/// </summary>
	public class TourUpdate : UpdateBase
	{
		/// <summary>
		/// ActivityUpdates starts empty, so callers can add activity updates without a null check.
		/// </summary>
		public TourUpdate()
		{
			this.ActivityUpdates = new List<ActivityUpdate>();
		}

		/// <summary>
		/// The activity type based on the activity of last time of the input.
		/// </summary>
		public ActivityType? TourActivityType { get; set; }

		/// <summary>
		/// The ID of the tour
		/// </summary>
		public string TourId { get; set; }
		/// <summary>
		/// The start time of the tour
		/// </summary>
		public DateTime? TourStart { get; set; }
		/// <summary>
		/// The end time of the tour
		/// </summary>
		public DateTime? TourEnd { get; set; }
		/// <summary>
		/// Notes about the tour
		/// </summary>
		public string Notes { get; set; }
		/// <summary>
		/// The updates of the activities
		/// </summary>
		public List<ActivityUpdate> ActivityUpdates { get; set; }
		/// <summary>
		/// The ID of the device that sent the update
		/// </summary>
		public string DeviceId { get; set; }

		/// <summary>
		/// When you line the delivery status dropdown with the options of proof of delivery, than
		/// link the selected proof of delivery object to this property, so during the actual activity update
		/// we can filter out the information we should process.
		/// </summary>
		public ProofOfDelivery ProofOfDelivery { get; set; }

		/// <summary>
		/// Level of update, for example only update the tour level, or the tour level AND the activity with the highest sequence number.
		/// </summary>
		public UpdateLevel Level { get; set; }

		/// <summary>
		/// Optional extra field that indicates if this is a return to DC tourupdate or a last delivery, or a no
		/// special tourupdate
		/// </summary>
        public TourUpdateType TypeOfTourUpdate { get; set; }
	}
}
