/*
 * Uses the same shipper and carrier tagging as OwnerData, but for a list of payload items.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
    public class OwnerDataList<T>
    {
        public string Shipper { get; set; }
        public string Carrier { get; set; }
        public List<T> Data { get; set; }
    }

}
