/*
 * Carries the integer id of a tour to cancel.
 */
namespace Ixrono.Argus.Models
{
    public class CancelTour
    {
        public int TourId { get; set; }
    }
}
