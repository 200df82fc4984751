/*
 * Two levels; Information is an alias that shares Info's value, one.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum LogLevel
  {
    Error,
    Info,
    Information = Info,
  }
}
