/*
 * Tags a single payload of any type with shipper and carrier strings.
 */
namespace Ixrono.Argus.Models
{
    public class OwnerData<T>
    {
        public string Shipper { get; set; }
        public string Carrier { get; set; }
        public T Data { get; set; }
    }
}
