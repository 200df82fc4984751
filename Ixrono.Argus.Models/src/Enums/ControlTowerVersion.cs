/*
 * Two versions, implicitly numbered: V1 is 0 and V2 is 1.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum ControlTowerVersion
  {
    V1,
    V2,
  }
}
