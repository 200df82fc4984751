/*
 * Two location kinds: DC is zero and the default, Store is one.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum LocationType
  {
    DC,
    Store,
  }
}
