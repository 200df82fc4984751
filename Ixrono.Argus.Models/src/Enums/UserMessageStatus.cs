/*
 * Message states implicitly numbered 0 to 6; Unknown is the zero default.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum UserMessageStatus
  {
    Unknown,
    Sent,
    Received,
    Read,
    Failed,
    New,
    Viewed,
  }
}
