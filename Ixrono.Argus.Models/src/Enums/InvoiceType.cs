/*
 * Invoice basis choices 0 to 3; NotSelected, zero, means none chosen.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum InvoiceType
  {
    NotSelected,
    User,
    Device,
    Vehicle,
  }
}
