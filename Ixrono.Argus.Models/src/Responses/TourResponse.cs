/*
 * Response wrapping a single Tour in its Tour property.
 */
namespace Ixrono.Argus.Models.Responses
{
    public class TourResponse
    {
        public Tour Tour { get; set; }
    }
}
