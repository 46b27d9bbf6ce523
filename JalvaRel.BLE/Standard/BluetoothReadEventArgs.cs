/*
 * Event data carrying the raw bytes read from a Bluetooth connection.
 */
using System;

namespace JalvaRel.BLE.Standard
{
    public class BluetoothReadEventArgs : EventArgs
    {
        public BluetoothReadEventArgs(byte[] data)
        {
            Data = data;
        }

        public byte[] Data { get; }
    }
}
