/*
 * Urgency levels 0 to 2; Blocking is an alias of Mandatory, 2.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum ShouldUpdate
  {
    No,
    Warning,
    Mandatory,
    Blocking = Mandatory,
  }
}
