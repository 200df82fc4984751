/*
 * Lists five login outcomes; Ok is the default, with value zero.
 */
namespace Ixrono.Argus.App.Core.Services
{
    public enum AuthenticationResult
    {
        Ok,
        Warning,
        Error,
        WrongPasswordOrVehicle,
        NoConnection
    }
}
