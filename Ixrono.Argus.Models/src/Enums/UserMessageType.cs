/*
 * Three kinds, 0 to 2; Activity aliases StopMessage, and Tour and Route alias RouteMessage.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum UserMessageType
  {
    UserMessage,
    RouteMessage,
    StopMessage,
    Activity = StopMessage,
    Tour = RouteMessage,
    Route = RouteMessage,
  }
}
