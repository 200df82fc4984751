/*
 * Optimization states 0 to 2; NotOptimized is zero, the default value.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum RouteOptimizationStatus
  {
    NotOptimized,
    OptimizationSucceeded,
    OptimizationFailed,
  }
}
