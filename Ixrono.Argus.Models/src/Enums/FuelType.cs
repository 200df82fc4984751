/*
 * A single member, EURO_6_DIESEL, which is also the zero default.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum FuelType
  {
    EURO_6_DIESEL,
  }
}
