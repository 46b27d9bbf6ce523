/*
 * Splits a raw advertisement payload into addressed 16-bit signals that parsers look up by
 * address.
 */
using System.Collections.Generic;
using System.Linq;
using PDUnit.Communication;

namespace JalvaRel.BLE
{
    public class BleSignalSet
    {
        readonly List<BleSignal> _signals = new List<BleSignal>();

        public BleAddress Address { get; set; }

        public List<BleSignal> Signals
        {
            get { return _signals; }
        }

        public BleSignal GetSignal(ushort address)
        {
            return _signals.FirstOrDefault(s => s.Address == address);
        }

        public static BleSignalSet Create(BleData data)
        {
            var result = new BleSignalSet()
            {
                Address = new BleAddress(data.Address)
            };

            // Payload layout is a command byte followed by 16-bit words copied in machine byte
            // order; an empty payload gives an empty set, and an odd trailing byte is dropped.
            if (data.Payload.Length > 0)
            {
                byte command = data.Payload[0];

                ushort[] signals = new ushort[(data.Payload.Length - 1) / 2];
                System.Buffer.BlockCopy(data.Payload, 1, signals, 0, signals.Length * 2);

                // Each command owns a block of 9 addresses: command 2 with a 7-byte payload gives
                // three words at addresses 18, 19 and 20.
                for (byte i = 0; i < signals.Length; i++)
                {
                    result.Signals.Add(new BleSignal
                    {
                        Address = (ushort)(i + 9 * command),
                        Value = signals[i],
                    });
                }
            }

            return result;
        }
    }
}
