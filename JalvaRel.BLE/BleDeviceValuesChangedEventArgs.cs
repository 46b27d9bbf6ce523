/*
 * Carries the BleDevice that BleService reports in its ValuesChanged and DeviceDaraReceived
 * events.
 */
using System;

namespace JalvaRel.BLE
{
    public class BleDeviceValuesChangedEventArgs : EventArgs
    {
        public BleDeviceValuesChangedEventArgs(BleDevice device)
        {
            Device = device;
        }

        public BleDevice Device { get; private set; }
    }
}
