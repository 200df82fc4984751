namespace Ixrono.Argus.Models
{
	/// <summary>
	/// Extra details when updating a tour: Status and user
	/// </summary>
	public class TourUpdateEx : TourUpdate
	{
		/// <summary>
		/// The user that the tour is assigned to
		/// </summary>
		public User User { get; set; }
	}
}
