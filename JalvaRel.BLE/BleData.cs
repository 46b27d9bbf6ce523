/*
 * One received advertisement: sender address, raw payload bytes, signal strength and advertised
 * name.
 */
namespace JalvaRel.BLE
{
    public class BleData
    {
        public byte[] Address { get; set; }

        public byte[] Payload { get; set; }

        public int Rssi { get; set; }

        public string DeviceName { get; set; }
    }
}
