/*
 * Declares connectivity state, a settable bool-argument handler for state changes, and
 * Register/Unregister calls.
 */
using System;

namespace Ixrono.Argus.App.Plugins
{
    public interface IConnectivityPlugin
    {
        bool IsConnected { get; }
        EventHandler<bool> ConnectionStateChanged { get; set; }
        void Register();
        void Unregister();
    }
}
