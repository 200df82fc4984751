/*
 * Explicit geocoding state codes 0 to 5; NeverLookedUp is the zero default.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum GeocodingStatus
  {
    NeverLookedUp = 0,
    SpecifiedDuringImport = 1,
    Manual = 2,
    LookupSucceeded = 3,
    LookupFailed = 4,
    LookupDifferent = 5,
  }
}
