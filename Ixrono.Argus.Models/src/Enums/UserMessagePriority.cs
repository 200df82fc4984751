/*
 * None is 0; High has the lowest non-zero value, 1, and Low the highest, 3.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum UserMessagePriority
  {
    None,
    High,
    Medium,
    Low,
  }
}
