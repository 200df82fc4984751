using System;
using System.Collections.Generic;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    /// <summary>
    /// A shipment with some activity details.
    /// </summary>
    public class PlanningShipment  : BaseModel
    {
        /// <summary>
        /// Cargos starts as an empty list. Deserializing an explicit null can still replace it,
        /// which is why ToString guards with "?? 0".
        /// </summary>
        public PlanningShipment()
        {
            Cargos = new List<PlanningCargo>();
        }
        /// <summary>
        /// The unique ID associated with this object (a GUID)
        /// </summary>
		public string ShipmentId { get; set; }

        /// <summary>
        /// Sequence of this shipment within this activity
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        /// Unknown - no documentation available
        /// </summary>
        public string TypeOfCargo { get; set; }

        /// <summary>
        /// The customer of the shipment
        /// </summary>
        public string Client { get; set; }

        /// <summary>
        /// Type of this shipment
        /// </summary>
        public ShipmentType ShipmentType { get; set; }

        /// <summary>
        /// A reference number for the shipment. This value must be unique for the DC
        /// </summary>
        public string Reference { get; set; }

        /// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public bool Cancelled { get; set; }

		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public bool IsConfirmed { get; set; }

		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public DateTime? PlannedStart { get; set; }

		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public DateTime? PlannedEnd { get; set; }

		/// <summary>
		/// Unknown - no documentation available
		/// </summary>
		public List<PlanningCargo> Cargos { get; set; }

        /// <summary>
        /// 'Super' ToString method with some details of this object.
        /// </summary>
        public override string ToString() => $"{this.ShipmentId} ({this.TypeOfCargo}, Cancelled: {this.Cancelled}, {this.Cargos?.Count ?? 0} cargos)";
    }
}
