using System.Collections.Generic;

namespace Ixrono.Argus.Models.Responses
{
    /// <summary>
    /// One page of organization addresses with the unpaged total.
    /// </summary>
    public class OrganizationAddressesResponse
    {
        public List<OrganizationAddress> Addresses { get; set; }
        public int TotalCount { get; set; }
    }
}
