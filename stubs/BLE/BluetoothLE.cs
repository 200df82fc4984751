// Stands in for Plugin.BLE, which is not served here: a Bluetooth adapter whose state and discovered devices the host sets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Abstractions.Contracts
{
    public enum BluetoothState
    {
        Unknown,
        Unavailable,
        On,
        Off
    }

    public enum ScanMode
    {
        Balanced,
        LowLatency
    }

    public interface IBluetoothLE
    {
        BluetoothState State { get; }
        IAdapter Adapter { get; }
    }

    public interface IAdapter
    {
        ScanMode ScanMode { get; set; }
        event EventHandler<DeviceEventArgs> DeviceDiscovered;
        Task StartScanningForDevicesAsync(Guid[] serviceUuids = null, Func<IDevice, bool> deviceFilter = null, bool allowDuplicatesKey = false, CancellationToken cancellationToken = default);
    }

    public interface IDevice
    {
        Guid Id { get; }
        string Name { get; }
        int Rssi { get; }
        IList<AdvertisementRecord> AdvertisementRecords { get; }
    }
}

namespace Plugin.BLE.Abstractions
{
    public enum AdvertisementRecordType
    {
        ServiceData = 0x16
    }

    public class AdvertisementRecord
    {
        public AdvertisementRecord(AdvertisementRecordType type, byte[] data)
        {
            Type = type;
            Data = data;
        }

        public AdvertisementRecordType Type { get; }
        public byte[] Data { get; }
    }

    /// <summary>A device in radio range, as the host describes it.</summary>
    public class Device : IDevice
    {
        public Device(Guid id, string name, int rssi, params AdvertisementRecord[] advertisementRecords)
        {
            Id = id;
            Name = name;
            Rssi = rssi;
            AdvertisementRecords = advertisementRecords.ToList();
        }

        public Guid Id { get; }
        public string Name { get; }
        public int Rssi { get; }
        public IList<AdvertisementRecord> AdvertisementRecords { get; }
    }
}

namespace Plugin.BLE.Abstractions.EventArgs
{
    public class DeviceEventArgs : System.EventArgs
    {
        public DeviceEventArgs(IDevice device)
        {
            Device = device;
        }

        public IDevice Device { get; }
    }
}

namespace Plugin.BLE
{
    /// <summary>The phone's Bluetooth: the host sets <see cref="State"/> (Unknown until set).</summary>
    public class BluetoothLE : IBluetoothLE
    {
        public BluetoothLE()
        {
            Adapter = new Adapter();
        }

        public BluetoothState State { get; set; } = BluetoothState.Unknown;
        public Adapter Adapter { get; }
        IAdapter IBluetoothLE.Adapter => Adapter;
    }

    /// <summary>
    /// The adapter: the host puts devices in <see cref="DevicesInRange"/>, which each scan reports through
    /// DeviceDiscovered.
    /// </summary>
    public class Adapter : IAdapter
    {
        private readonly List<IDevice> _devicesInRange = new List<IDevice>();

        public event EventHandler<DeviceEventArgs> DeviceDiscovered;

        public ScanMode ScanMode { get; set; } = ScanMode.Balanced;

        public IReadOnlyList<IDevice> DevicesInRange
        {
            get
            {
                lock (_devicesInRange) return _devicesInRange.ToArray();
            }
        }

        public void AddDeviceInRange(IDevice device)
        {
            lock (_devicesInRange) _devicesInRange.Add(device);
        }

        private void Discover(IDevice device) => DeviceDiscovered?.Invoke(this, new DeviceEventArgs(device));

        /// <summary>
        /// Unlike Plugin.BLE, whose scan runs until its scan timeout or cancellation and can filter
        /// by service UUIDs, this stub ignores serviceUuids and allowDuplicatesKey. It reports each
        /// device in range that passes deviceFilter once, on the calling thread, and returns an
        /// already completed task. A cancellation requested before or during the loop stops the
        /// reporting without throwing.
        /// </summary>
        public Task StartScanningForDevicesAsync(Guid[] serviceUuids = null, Func<IDevice, bool> deviceFilter = null, bool allowDuplicatesKey = false, CancellationToken cancellationToken = default)
        {
            foreach (var device in DevicesInRange)
            {
                if (cancellationToken.IsCancellationRequested) break;
                if (deviceFilter == null || deviceFilter(device))
                    Discover(device);
            }
            return Task.CompletedTask;
        }
    }

    public static class CrossBluetoothLE
    {
        private static BluetoothLE _current;

        /// <summary>The phone's Bluetooth; the host may replace it with a fresh one.</summary>
        public static BluetoothLE Current
        {
            get => _current ?? (_current = new BluetoothLE());
            set => _current = value;
        }
    }
}

namespace MvvmCross.Plugins.BLE
{
    /// <summary>The MvvmCross plugin: registers the phone's Bluetooth and its adapter in IoC.</summary>
    [MvvmCross.Plugin.MvxPlugin]
    public class Plugin : MvvmCross.Plugin.IMvxPlugin
    {
        public void Load()
        {
            MvvmCross.Mvx.IoCProvider.RegisterSingleton<IBluetoothLE>(global::Plugin.BLE.CrossBluetoothLE.Current);
            MvvmCross.Mvx.IoCProvider.RegisterSingleton<IAdapter>(global::Plugin.BLE.CrossBluetoothLE.Current.Adapter);
        }
    }
}
