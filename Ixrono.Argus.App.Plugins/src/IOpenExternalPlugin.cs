/*
 * Declares opening a web page, a store listing from separate Android and iOS URLs, or a phone
 * number; each returns bool.
 */
namespace Ixrono.Argus.App.Plugins
{
    public interface IOpenExternalPlugin
    {
        bool ShowWebPage(string url);

        bool ShowInStore(string droidUrl, string iosUrl);

        bool CallPhoneNumber(string phoneNumber);
    }
}
