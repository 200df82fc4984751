/*
 * Pairs a tour id string with a user and a vehicle.
 */
namespace Ixrono.Argus.Models.Requests
{
    public class TourAcceptedUpdate
    {
        public string TourId { get; set; }
        public User User { get; set; }
        public Vehicle Vehicle { get; set; }
    }
}
