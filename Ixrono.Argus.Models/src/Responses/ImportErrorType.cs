/*
 * Import issue severities: Error is zero, then Warning and Information.
 */
namespace Ixrono.Argus.Models.Responses
{
  public enum ImportErrorType
  {
    Error,
    Warning,
    Information,
  }
}
