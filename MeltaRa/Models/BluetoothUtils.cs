/*
 * Holds the app-wide BLE adapter and the currently selected device, and filters incoming packets
 * to those from a device named SOLMEDEX. The adapter comes from the DependencyService when the class is
 * first used.
 */
using SolmedexLibrary;
using JalvaRel.BLE;
using System.Linq;
using Xamarin.Forms;

namespace MeltaRa.Models
{
    public static class BluetoothUtils
    {
        private static string _deviceName = "SOLMEDEX";
        private static SolmedexBluetoothAddress _selectedDevice = null;

        public static IBleDataAdapter Adapter { get; }

        public static SolmedexBluetoothAddress SelectedDevice
        {
            get => _selectedDevice;
            set => _selectedDevice = value;
        }

        static BluetoothUtils()
        {
            Adapter = DependencyService.Get<IBleDataAdapter>();
        }

        /// <summary>
        /// Returns null unless the packet name is SOLMEDEX and its address bytes equal the given
        /// address, so packets from other devices yield no sample.
        /// </summary>
        public static SolmedexSample ParseNewData(BleDataEventArgs e, SolmedexBluetoothAddress address)
        {
            if (e.Data.DeviceName != _deviceName) return null;
            if (!e.Data.Address.SequenceEqual(address.Address)) return null;
            return BluetoothSampleExtensions.GetSampleFromData(e.Data.Payload);
        }

        /// <summary>
        /// Only six-byte addresses from SOLMEDEX devices are accepted, and anything else yields null.
        /// </summary>
        public static SolmedexBluetoothAddress GetDeviceAddress(BleDataEventArgs e)
        {
            if (e.Data.DeviceName != _deviceName || e.Data.Address.Length != 6) return null;
            return new SolmedexBluetoothAddress(e.Data.Address);
        }
    }
}
