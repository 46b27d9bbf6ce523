/*
 * Decodes a device payload into a SolmedexSample from fixed byte offsets, and
 * BluetoothUtils.ParseNewData uses it.
 */
using SolmedexLibrary;
using System;

namespace MeltaRa.Models
{
    public static class BluetoothSampleExtensions
    {
        /// <summary>
        /// Byte 0 is skipped. A payload shorter than 15 bytes makes BitConverter throw. A raw angle
        /// of 253 gives 25.3 degrees.
        /// </summary>
        public static SolmedexSample GetSampleFromData(byte[] data)
        {
            return new SolmedexSample
            {
                Charge = BitConverter.ToUInt16(data, 1),
                DistanceFromStartToChannel1 = BitConverter.ToUInt16(data, 3),
                DistanceChannels = BitConverter.ToUInt32(data, 5),
                DistanceChannel0 = BitConverter.ToUInt16(data, 9),
                DistanceChannel1 = BitConverter.ToUInt16(data, 11),
                Angle = BitConverter.ToInt16(data, 13) * 0.1
            };
        }
    }
}
