/*
 * Eight standard message kinds, 0 to 7, in pairs: a stop or activity variant followed by a route
 * or tour variant.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum UserMessageStandardType
  {
    InitiateFromStop,
    InitiateFromRoute,
    ReplyFromStop,
    ReplyFromRoute,
    ProblemMessageActivity,
    ProblemMessageTour,
    NoProblemMessageActivity,
    NoProblemMessageTour,
  }
}
