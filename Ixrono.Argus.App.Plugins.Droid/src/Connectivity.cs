/*
 * Tracks network connectivity through a BroadcastReceiver registered on the current top activity
 * for the connectivity-change broadcast. Register must come before any events, and Unregister
 * removes the receiver from whatever activity is on top at that time. OnReceive reports each
 * change as a bool through ConnectionStateChanged. IsConnected queries the ConnectivityManager
 * directly whenever it is read.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace Ixrono.Argus.App.Plugins.Droid
{
    public class Connectivity : BroadcastReceiver, IConnectivityPlugin
    {
        public void Register()
        {
            Activity currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            currentActivity.RegisterReceiver(this, new IntentFilter("android.net.conn.CONNECTIVITY_CHANGE"));
        }

        public void Unregister()
        {
            Activity currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            currentActivity.UnregisterReceiver(this);
        }

        public bool IsConnected {
            get
            {
                try
                {
                    // Returns false when no activity or connectivity manager is available, but
                    // true if any exception is thrown. An error does not count as offline.
                    var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>()?.Activity;

                    var connectivityManager = currentActivity?.GetSystemService(Context.ConnectivityService) as
                        ConnectivityManager;

                    if (connectivityManager == null)
                    {
                        return false;
                    }

                    var activeNetworkInfo = connectivityManager.ActiveNetworkInfo;
                    // A null active network reads as disconnected.
                    return (activeNetworkInfo is {IsConnected: true});
                }
                catch
                {
                    return true;
                }
            }
        }

        public EventHandler<bool> ConnectionStateChanged { get; set; }

        public override void OnReceive(Context context, Intent intent)
        {
            var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);

            // If the manager is missing, no event is raised at all, rather than a false one.
            if (connectivityManager == null)
            {
                return;
            }

            var activeNetworkInfo = connectivityManager.ActiveNetworkInfo;
            ConnectionStateChanged?.Invoke(this, activeNetworkInfo is { IsConnected: true});
        }
    }
}
