using System;

namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Shared ancestor for all update objects
	/// </summary>
	public class UpdateBase : BaseModel
	{
		/// <summary>
		/// Location starts at (0, 0), so an update that never had a position set reports 0,0 rather
		/// than null. That also keeps ToString from throwing.
		/// </summary>
		public UpdateBase()
		{
			this.Location = new Location(0,0);
		}

		/// <summary>
		/// Timestamp for retrieution of the update (UTC)
		/// </summary>
		public DateTime Timestamp { get; set; }
		/// <summary>
		/// Location for the update of the specific tour or activity. Note that the location for the activity is explicitly communicated, even if
		/// the location does not differ from the location in the update.
		/// </summary>
		public Location Location { get; set; }

		/// <summary>
		/// UserId of driver
		/// </summary>
		public Guid UserId { get; set; }

		/// <summary>
		/// Vehicle object of the truck
		/// </summary>
		public Vehicle Vehicle { get; set; }

        /// <summary>
        /// "Super" ToString.
        /// </summary>
        /// <returns></returns>
		public override string ToString()
		{
			// Invariant formatting keeps the decimal point whatever the culture. N5 gives five
			// decimals, for example 4.9 becomes "4.90000". N also adds group separators above 999.
			return FormattableString.Invariant($"(lon: {this.Location.Longitude:N5}, lat: {this.Location.Latitude:N5}) @ {this.Timestamp:s}");
		}

		/// <summary>
		/// Which environment in Ixrono you are communicating with. For example localhost, Test or Production.
		/// </summary>
		public string Environment { get; set; }


	}
}
