/*
 * Service authentication modes numbered 0 to 3; None is the default.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum ServiceAuthenticationType
  {
    None,
    UserInfo,
    IDS,
    Passthrough,
  }
}
