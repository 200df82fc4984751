/*
 * Declares the app-info contract: an app version string, checks and requests for a Permission (one
 * awaitable), and mapping granted permission names plus a request code back to a Permission.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Plugins
{
    public interface IAppInfoPlugin
    {
        string AppVersion { get; }
        bool HasPermission(Permission permission);
        Task<bool> RequestAndWaitForPermission(Permission permission);
        void RequestPermission(Permission permission);
        Permission PermissionsReceived(IEnumerable<string> grantedPermissions, int requestCode);
    }
}
