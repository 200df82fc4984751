using System;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Object containing the data on vehicle performing the update
	/// </summary>
	public class UpdateVehicle
	{
		/// <summary>
		/// Vehicle identification in Ixrono
		/// </summary>
		public string VehicleId { get; set; }
		/// <summary>
		/// Licence Plate, often the same as the code, but there is a difference. Code might have spaces, or dashes.
		/// Licence plate will not have that.
		/// </summary>
		public string LicensePlate { get; set; }
	}
}
