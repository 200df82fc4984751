/*
 * Reports the app version and checks and requests Android runtime permissions for the app-level
 * Permission types. Each call resolves the current top activity through MvvmCross. A request is
 * asynchronous: RequestPermission or RequestAndWaitForPermission sends the Android permissions and
 * sets IsWaitingOnRequest on the Permission object. PermissionsReceived then matches the result by
 * request code, sets IsGranted and clears the flag. The activity has to forward its permission
 * result to PermissionsReceived, or a waiting caller never finishes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using MvvmCross;
using MvvmCross.Platforms.Android;
using Ixrono.Argus.App.Core.Services.Interfaces;
using System.Linq;

namespace Ixrono.Argus.App.Plugins.Droid
{
    public class AppInfoPlugin : IAppInfoPlugin
    {
        public string AppVersion
        {
            get
            {
                try
                {
                    Activity activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
                    if (activity.PackageManager != null && activity.PackageName != null)
                    {
                        Android.Content.PM.PackageInfo packageInfo = activity.PackageManager.GetPackageInfo(activity.PackageName, 0);
                        if (packageInfo != null)
                        {
                            return Build.VERSION.SdkInt >= BuildVersionCodes.P
                                ? $"{packageInfo.VersionName}.{packageInfo.LongVersionCode}"
                                : $"{packageInfo.VersionName}.{packageInfo.VersionCode}";
                        }
                    }
                }
                catch
                {
                    // ignored
                }
                // Reached on any exception, or when the package manager, package name or package
                // info is null.
                return "99.99.99.999";
            }
        }

        public bool HasPermission(Permission permission)
        {
            Activity activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

            // Unknown types report false. Bluetooth counts as granted only if both Bluetooth and
            // BluetoothAdmin are granted. Below Q, fine location stands in for background
            // location.
            return permission.Type switch
            {
                PermissionType.Write => ContextCompat.CheckSelfPermission(activity,
                    Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted,
                PermissionType.Location => ContextCompat.CheckSelfPermission(activity,
                    Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted,
                PermissionType.LocationBackground => Build.VERSION.SdkInt >= BuildVersionCodes.Q
                    ? ContextCompat.CheckSelfPermission(activity,
                          Manifest.Permission.AccessBackgroundLocation) ==
                      Android.Content.PM.Permission.Granted
                    : ContextCompat.CheckSelfPermission(activity, Manifest.Permission.AccessFineLocation) ==
                      Android.Content.PM.Permission.Granted,
                PermissionType.Bluetooth => ContextCompat.CheckSelfPermission(activity,
                                                Manifest.Permission.Bluetooth) ==
                                            Android.Content.PM.Permission.Granted &&
                                            ContextCompat.CheckSelfPermission(activity,
                                                Manifest.Permission.BluetoothAdmin) ==
                                            Android.Content.PM.Permission.Granted,
                PermissionType.Camera => ContextCompat.CheckSelfPermission(activity,
                    Manifest.Permission.Camera) == Android.Content.PM.Permission.Granted,
                _ => false
            };
        }

        public async Task<bool> RequestAndWaitForPermission(Permission permission)
        {
            if (HasPermission(permission))
            {
                return true;
            }

            Activity activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            // A false result means no request was sent, so no result will arrive. Returning here
            // keeps the loop below from polling forever.
            if (!RequestPermissions(activity, permission))
            {
                return false;
            }

            // Polls every 200 ms. The loop ends only when IsWaitingOnRequest on this same object
            // becomes false, as PermissionsReceived does for the Permission it looks up by request
            // code.
            permission.IsWaitingOnRequest = true;
            while (permission.IsWaitingOnRequest)
            {
                await Task.Delay(200);
            }

            return permission.IsGranted;
        }

        public void RequestPermission(Permission permission)
        {
            if (HasPermission(permission))
            {
                return;
            }

            Activity activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            if (!RequestPermissions(activity, permission))
            {
                return;
            }

            // Unlike RequestAndWaitForPermission, this does not wait. The caller can watch
            // IsWaitingOnRequest and IsGranted afterwards.
            permission.IsWaitingOnRequest = true;
        }

        public Permission PermissionsReceived(IEnumerable<string> grantedPermissions, int requestCode)
        {
            // Request codes that match no Permission return null without touching any waiting
            // state.
            Permission permission = Permission.FromRequestCode(requestCode);
            if (permission == null)
            {
                return null;
            }

            var androidPermissions = GetAndroidPermissions(permission);

            // With no Android permissions or a null result list, the wait is released and
            // IsGranted is left as it was.
            if (androidPermissions.Length == 0 || grantedPermissions == null)
            {
                permission.IsWaitingOnRequest = false;
                return permission;
            }

            // Granted only when every mapped Android permission was granted. Intersect removes
            // duplicates, so repeated entries cannot inflate the count. For example, Bluetooth
            // maps to 2 permissions; a result holding only Bluetooth gives 1 ≠ 2, so false.
            permission.IsGranted = androidPermissions.Intersect(grantedPermissions).Count() ==
                                   androidPermissions.Length;
            permission.IsWaitingOnRequest = false;
            return permission;
        }

        /// <summary>
        /// LocationBackground asks for background location from Q and for fine location below it,
        /// as HasPermission checks.
        /// </summary>
        private static string[] GetAndroidPermissions(Permission permission)
        {
            return permission.Type switch
            {
                PermissionType.Write =>
                    new[] {Manifest.Permission.WriteExternalStorage},
                PermissionType.Location =>
                    new[] {Manifest.Permission.AccessFineLocation},
                PermissionType.LocationBackground => Build.VERSION.SdkInt >= BuildVersionCodes.Q
                    ? new[] {Manifest.Permission.AccessBackgroundLocation}
                    : new[] {Manifest.Permission.AccessFineLocation},
                PermissionType.Bluetooth =>
                    new[] {Manifest.Permission.Bluetooth, Manifest.Permission.BluetoothAdmin},
                PermissionType.Camera =>
                    new[]
                    {
                        Manifest.Permission.Camera,
                        Manifest.Permission.Vibrate
                    },
                _ =>
                    new string[0]
            };
        }

        /// <summary>
        /// Returns false for types with no Android permissions and when the request throws, so
        /// callers skip setting the waiting flag.
        /// </summary>
        static bool RequestPermissions(Activity activity, Permission permission)
        {
            try
            {
                var androidPermissions = GetAndroidPermissions(permission);
                if (androidPermissions.Length == 0)
                {
                    return false;
                }

                ActivityCompat.RequestPermissions(activity, androidPermissions, permission.RequestCode);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
