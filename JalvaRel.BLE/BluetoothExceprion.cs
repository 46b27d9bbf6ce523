/*
 * Parameterless exception type for Bluetooth errors, carrying no extra data.
 */
using System;

namespace JalvaRel.BLE
{
    public class BluetoothExceprion : Exception
    {
        public BluetoothExceprion() : base()
        {

        }
    }
}
