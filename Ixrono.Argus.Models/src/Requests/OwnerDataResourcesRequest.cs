/*
 * Adds shipper and carrier strings to the common paging fields.
 */
namespace Ixrono.Argus.Models.Requests
{
    public class OwnerDataResourcesRequest : FilteredResourcesRequest
    {
        public string Shipper { get; set; }
        public string Carrier { get; set; }
    }
}
