/*
 * Signal parser for template key "OPN". For target addresses 20, 21 and 22 it pairs each source
 * word with the word 3 addresses higher, treats the pair as two components and stores their scaled
 * magnitude in the device's matching SignalValue.
 */
using System;
using System.Linq;

namespace JalvaRel.BLE.Parsers
{
    public class OPNParser : ISignalParser
    {
        public string DeviceKey
        {
            get { return "OPN"; }
        }

        public void Parse(BleDevice group, BleSignalSet signalSet, DateTime time, Mapping.SignalGroup template)
        {
            try
            {
                // One exception stops the remaining calls, and it is swallowed, so the caller sees
                // no error.
                Add(group, signalSet, time, template, 20, 20);
                Add(group, signalSet, time, template, 21, 21);
                Add(group, signalSet, time, template, 22, 22);
            }
            catch { }
        }

        public void Add(BleDevice group, BleSignalSet signalSet, DateTime time, Mapping.SignalGroup template, int address, int sourceAddress)
        {
            var USIN = signalSet.Signals.FirstOrDefault(s => s.Address == sourceAddress);
            var USIN2 = signalSet.Signals.FirstOrDefault(s => s.Address == sourceAddress + 3);

            // Both words must be present in this packet; otherwise the stored value keeps its
            // previous reading and time.
            if (USIN2 != null && USIN != null)
            {
                var Value = group.Values.FirstOrDefault(v => v.SourceSignal.Address == address);
                // The first reading creates the value and binds it to the template signal with the
                // same address. If the template has no such address, no value is stored.
                if (Value == null)
                {
                    Value = new Mapping.SignalValue()
                    {
                        SourceSignal = template.Items.FirstOrDefault(t => t.Address == address)
                    };
                    if (Value.SourceSignal == null) return;
                    group.Values.Add(Value);
                }
                Value.Time = time;
                Value.IsValid = true;
                // Worked example: raw 48 and 64 become 3.0 and 4.0, whose magnitude 5 times 0.020
                // and 0.707 gives 0.0707.
                double kod = Mapping.SignalDataConverter.ToInt16(USIN.Value) * 0.0625;
                double kod2 = Mapping.SignalDataConverter.ToInt16(USIN2.Value) * 0.0625;

                Value.Value = Amp(kod, kod2);
            }

        }

        public double Amp(double re, double im)
        {
            return Math.Sqrt(re * re + im * im) * 0.020 * 0.707;
        }

        public double Phase(double re, double im)
        {
            // Atan2 returns -180 to 180 degrees, so at most one pass of either loop brings the
            // angle into the range from 0 up to but not including 360.
            var res = Math.Atan2(re, im) * 180.0 / Math.PI;

            while (res >= 360)
                res = res - 360.0;

            while (res < 0)
                res = res + 360.0;

            return res;
        }
    }
}
