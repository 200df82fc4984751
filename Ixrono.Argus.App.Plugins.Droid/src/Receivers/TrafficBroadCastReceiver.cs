/*
 * Declares a receiver for the same broadcast action as the message receivers, but its OnReceive
 * does nothing, so broadcasts it gets have no effect.
 */
using Android.App;
using Android.Content;

namespace Ixrono.Argus.App.Plugins.Droid.Receivers
{
	[BroadcastReceiver(Enabled = true, Exported = false), IntentFilter(new[] { "com.app2track" })]
    public class TrafficBroadCastReceiver : BroadcastReceiver
    {
        public TrafficBroadCastReceiver()
        {
        }

        public override void OnReceive(Context context, Intent intent)
        {
        }
    }
}
