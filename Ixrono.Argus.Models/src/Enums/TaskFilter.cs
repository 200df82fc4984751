/*
 * Task time windows numbered 0 to 5; Now is the zero default.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum TaskFilter
  {
    Now,
    Today,
    Tomorrow,
    AfterTomorrow,
    BeforeToday,
    All,
  }
}
