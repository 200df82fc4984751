/*
 * Imported task origins numbered 0 to 2; Unknown is the default.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum ImportedTaskSource
  {
    Unknown,
    Excel,
    Esb,
  }
}
