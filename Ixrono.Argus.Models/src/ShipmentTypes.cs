/*
 * Uppercase string codes for the two shipment kinds.
 */
namespace Ixrono.Argus.Models
{
    public static class ShipmentTypes
    {
        public const string Pickup = "PICKUP";
        public const string Drop = "DROP";
    }
}
