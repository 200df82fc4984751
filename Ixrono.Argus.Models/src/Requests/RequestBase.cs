/*
 * Generic envelope wrapping a single payload of any type in Data.
 */
namespace Ixrono.Argus.Models.Requests
{
    public class RequestBase<TValueType>
    {
        public TValueType Data { get; set; }
    }
}
