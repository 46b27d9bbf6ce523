/*
 * Maps one received register set onto a device's signal values in three passes. Non-virtual
 * template items are decoded from one or two registers and scaled by A and B, then the parser
 * whose DeviceKey equals the template key fills virtual items, and finally visible items with
 * enabled thresholds get a state. Values are matched to template items by address, and any that
 * are missing are created as they are found.
 */
using JalvaRel.BLE.Parsers;
using System;
using System.Linq;

namespace JalvaRel.BLE.Mapping
{
    public static class SignalValueProcessor
    {
        public static void SetValues(this BleDevice device, BleSignalSet signalSet, DateTime time)
        {
            // Without a template nothing is decoded, and device.Values is left as it was.
            if (device.Template == null)
                return;

            foreach (var s in device.Template.Items)
            {
                // Values are keyed by address, so template items that share an address also share
                // one SignalValue, whose SourceSignal stays the first item.
                var tg = device.Values.FirstOrDefault(v => v.SourceSignal.Address == s.Address);
                if (tg == null)
                {
                    tg = new SignalValue();
                    tg.SourceSignal = s;
                    device.Values.Add(tg);
                }

                // Only Virtual == 0 items are decoded here. When a register is absent from the
                // set, the value keeps its previous Value, Time and IsValid.
                if (s.Virtual == 0)
                {
                    switch (s.DataType)
                    {
                        case SignalDataType.UInt16:
                            {
                                var ss = signalSet.GetSignal(s.Address);
                                if (ss != null)
                                {
                                    tg.IsValid = true;
                                    tg.Time = time;
                                    // Example: raw 1234 with A = 0.1 and B = 0 gives 123.4.
                                    tg.Value = (ss.Value * s.A) + s.B;
                                }
                            }
                            break;
                        case SignalDataType.Int16:
                            {
                                var ss = signalSet.GetSignal(s.Address);
                                if (ss != null)
                                {
                                    tg.IsValid = true;
                                    tg.Time = time;
                                    tg.Value = (SignalDataConverter.ToInt16(ss.Value) * s.A) + s.B;
                                }
                            }
                            break;
                        case SignalDataType.Float:
                            {
                                var ss1 = signalSet.GetSignal(s.Address);
                                // Two-register types read Address and Address + 1, and the word at
                                // Address + 1 is passed to the converter first; the ushort cast
                                // wraps Address 65535 around to 0.
                                var ss2 = signalSet.GetSignal((ushort)(s.Address + 1));
                                if (ss1 != null && ss2 != null)
                                {
                                    tg.IsValid = true;
                                    tg.Time = time;
                                    tg.Value = SignalDataConverter.ToFloat32(ss2.Value, ss1.Value, s.A, s.B);
                                }
                            }
                            break;
                        case SignalDataType.UInt32:
                            {
                                var ss1 = signalSet.GetSignal(s.Address);
                                var ss2 = signalSet.GetSignal((ushort)(s.Address + 1));
                                if (ss1 != null && ss2 != null)
                                {
                                    tg.IsValid = true;
                                    tg.Time = time;
                                    // The value is kept in double while it is scaled by A and B.
                                    tg.Value = (double)SignalDataConverter.ToUInt32(ss2.Value, ss1.Value) * s.A + s.B;
                                }
                            }
                            break;
                        case SignalDataType.Int32:
                            {
                                var ss1 = signalSet.GetSignal(s.Address);
                                var ss2 = signalSet.GetSignal((ushort)(s.Address + 1));
                                if (ss1 != null && ss2 != null)
                                {
                                    tg.IsValid = true;
                                    tg.Time = time;
                                    tg.Value = SignalDataConverter.ToInt32(ss2.Value, ss1.Value) * s.A + s.B;
                                }
                            }
                            break;
                    }
                }
            }

            // Items with Virtual == 1 are filled only by a matching parser; if no parser is
            // registered for the template key, their values are not filled.
            if (device.Template.Items.Any(i=>i.Virtual==1))
            {
                var parser = ParserManager.Items.FirstOrDefault(i => i.DeviceKey == device.Template.TemplateKey);

                if (parser != null)
                {
                    parser.Parse(device, signalSet, time, device.Template);
                }
            }

            // Runs after decoding and parsing, so thresholds are compared with the values left by
            // both passes; hidden items and items without thresholds keep their State.
            foreach (var s in device.Template.Items.Where(i => i.IsVisible && i.Thresholds.Count > 0))
            {
                var tg = device.Values.FirstOrDefault(v => v.SourceSignal.Address == s.Address);
                if (tg != null)
                {
                    // If no threshold is enabled, State is not reset and keeps its previous level.
                    if (s.Thresholds.Any(t=>t.IsEnabled))
                    {
                        var level = ThresholdState.Ok;

                        foreach (var t in s.Thresholds.Where(t => t.IsEnabled).OrderByDescending(t => (int)t.State))
                        {
                            // The comparison is strict. With Warning at 50 and Alarm at 80, a
                            // value of 60 gives Warning, 90 gives Alarm, and exactly 50 stays Ok;
                            // an enabled threshold in state Undefined never raises the level above
                            // Ok.
                            if (tg.Value > t.Value)
                                level = ThresholdTools.MaxState(level, t.State);
                        }

                        tg.State = level;
                    }
                }
            }
        }
    }
}
