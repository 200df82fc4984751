/*
 * Two flags: whether the tour finished and whether activities remain open.
 */
namespace Ixrono.Argus.Models.Responses
{
    public class TourFinishedResponse
    {
        public bool IsFinished { get; set; }
        public bool HasOpenActivities { get; set; }
    }
}
