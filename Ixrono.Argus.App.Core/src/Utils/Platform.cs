/*
 * Lists the platforms the app can tell apart; default(Platform) is Unknown, value zero.
 */
namespace Ixrono.Argus.App.Core.Utils
{
    public enum Platform
    {
        Unknown,
        IOS,
        Android,
        WindowsUniversal,
        WindowsPhone
    }
}
