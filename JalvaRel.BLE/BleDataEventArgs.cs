/*
 * Wraps one BleData so adapters and BleService can pass it through events.
 */
using System;

namespace JalvaRel.BLE
{
    public class BleDataEventArgs : EventArgs
    {
        public BleDataEventArgs(BleData data)
        {
            Data = data;
        }

        public BleData Data { get; private set; }
    }
}
