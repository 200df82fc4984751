/*
 * Explicit delivery state codes 0 to 4; ToBeDelivered is zero.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum DeliveryStatus
  {
    ToBeDelivered = 0,
    AtDeliveryLocation = 1,
    Delivered = 2,
    NotDelivered = 3,
    DeliveredAtOtherAddress = 4,
  }
}
