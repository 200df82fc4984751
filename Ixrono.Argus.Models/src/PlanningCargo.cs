using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Cargo line within a shipment. Quantity is nullable, but ToString reports PlannedQuantity,
	/// which defaults to zero.
	/// </summary>
	public class PlanningCargo : BaseModel
	{
		/// <summary>
		/// the unique identifier for this cargo
		/// </summary>
		public string CargoId { get; set; }

		/// <summary>
		/// short type-of-cargo indicator / name
		/// </summary>
		public string TypeOfCargo { get; set; }

		/// <summary>
		/// amount of the cargo (in pallets)
		/// </summary>
		public int? Quantity { get; set; }

		/// <summary>
		/// quantity as string for things like 'LW' and such, not supported yet
		/// </summary>
		public string QuantityString { get; set; }

		/// <summary>
		/// PlannedQuantity is separate from Quantity and never derived from it; both values are
		/// kept side by side.
		/// </summary>
		public int PlannedQuantity { get; set; }

		/// <summary>
		/// Not yet supported
		/// </summary>
		public string LoadUnloadType { get; set; }

		/// <summary>
		/// Is this cargo cancelled
		/// </summary>
		public bool Cancelled { get; set; }

		/// <summary>
		/// Scan Value
		/// </summary>
		public string ScanValue { get; set; }

		/// <summary>
		/// Scan Mandatory
		/// </summary>
		public bool ScanMandatory { get; set; }

		/// <summary>
		/// Is scanned
		/// </summary>
		public bool IsScanned { get; set; }

        /// <summary>
        /// A reference number for the cargo. This value must be unique for the DC
        /// </summary>
        public string Reference { get; set; }

        /// <summary>
        /// Because the cargo might not have a datetime when the request was initiated,
        /// we always will return the current requesttimestamp. This is to prevent caching issues
        /// where the cargo are not properly updated in the interface. Never use this timestamp
        /// for business logic purposes (only as read-only value).
        /// </summary>
        public System.DateTime RequestTimestamp { get { return System.DateTime.Now; } }

        /// <summary>
        /// 'Super' ToString method with some details of this object.
        /// </summary>
        public override string ToString() => $"{this.CargoId} ({this.TypeOfCargo}, Quantity: {this.PlannedQuantity}, Cancelled: {this.Cancelled}";
	}
}
