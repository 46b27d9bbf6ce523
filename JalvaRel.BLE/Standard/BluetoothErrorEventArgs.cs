/*
 * Event data carrying the exception behind a Bluetooth error in a public field.
 */
using System;

namespace JalvaRel.BLE.Standard
{
    public class BluetoothErrorEventArgs : EventArgs
    {
        public Exception Exception;

        public BluetoothErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }
    }
}
