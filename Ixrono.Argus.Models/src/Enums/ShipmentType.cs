/*
 * Pickup is 0 and Drop is 1; both Shipment names alias them.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum ShipmentType
  {
    Pickup = 0,
    Drop = 1,
    DeliveryShipment = Drop,
    PickupShipment = Pickup,
  }
}
