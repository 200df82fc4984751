/*
 * Levels 0 to 2; Complete aliases Major and Basic aliases Minor.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum UpdateLevel
  {
    Major,
    Minor,
    Activity,
    Complete = Major,
    Basic = Minor,
  }
}
