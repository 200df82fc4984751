/*
 * Live update result codes 0 to 4; Unknown is the zero default.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum LiveUpdateStatus
  {
    Unknown,
    Ok,
    NotAccepted,
    NoGps,
    MissingGps,
  }
}
