/*
 * Holds the delivery status, tour id and optional remarks and documents that are attached to a
 * task import.
 */
using System.Collections.Generic;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// The delivery information you can add to a task import
	/// </summary>
	public class ImportedTaskDelivery
	{
		public DeliveryStatus Status { get; set; }
		public string TourId { get; set; }
		public string Remarks { get; set; }
		public List<StorageFileRelative> Documents { get; set; }

		public ImportedTaskDelivery()
		{
		}

		/// <summary>
		/// Remarks and documents default to null, not to empty values, so code that reads them must
		/// check for null.
		/// </summary>
		public ImportedTaskDelivery(DeliveryStatus status, string tourId, string remarks = null, List<StorageFileRelative> documents = null)
		{
			Status = status;
			TourId = tourId;
			Remarks = remarks;
			Documents = documents;
		}
	}
}
