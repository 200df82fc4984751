/*
 * Explicit connector kind codes; Undefined is zero, the default value.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum ConnectorType
  {
    Undefined = 0,
    Simacan = 1,
    OTM = 2,
    ESB = 3,
    TaskBased = 4,
  }
}
