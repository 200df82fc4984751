/*
 * Import module states numbered 0 to 3; Deactivated is the default.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum ImportModuleStatus
  {
    Deactivated,
    TrialStarted,
    TrialEnded,
    Licensed,
  }
}
