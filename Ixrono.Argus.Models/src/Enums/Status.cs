/*
 * Six distinct status codes, 0 to 5, and the rest are aliases; for example, Started, Active,
 * InProcess and ACCEPTED all equal 1.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum Status
  {
    Open = 0,
    Accepted = 1,
    Finished = 2,
    AcceptedByOtherUser = 3,
    Cancelled = 4,
    Paused = 5,
    Started = Accepted,
    NotStarted = Open,
    AcceptedByOthers = AcceptedByOtherUser,
    Active = Accepted,
    InProcess = Accepted,
    Success = Finished,
    ACCEPTED = Accepted,
    COMPLETED = Finished,
  }
}
