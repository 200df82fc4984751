namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Model with the current position of a tour
	/// </summary>
	public class Position
	{
		/// <summary>
		/// Latitude
		/// </summary>
		public double Latitude { get; set; }

		/// <summary>
		/// Longitude
		/// </summary>
		public double Longitude { get; set; }

		/// <summary>
		/// Speed in km/h
		/// </summary>
		public double? Speed { get; set; }


		/// <summary>
		/// Bearing (angle)
		/// </summary>
		public double? Bearing { get; set; }
	}
}
