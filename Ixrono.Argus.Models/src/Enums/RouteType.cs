/*
 * Route kinds: LastMile is zero and the default, FirstMile is one.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum RouteType
  {
    LastMile,
    FirstMile,
  }
}
