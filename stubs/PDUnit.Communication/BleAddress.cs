// Stand-in for the PDUnit.Communication device library, which no registry serves. It holds only
// what JalvaRel.BLE calls: a device address built from the bytes of a broadcast.
using System.Linq;

namespace PDUnit.Communication
{
    public class BleAddress
    {
        readonly byte[] _bytes;

        public BleAddress(byte[] address)
        {
            _bytes = address.ToArray();
        }

        /// <summary>
        /// The bytes as hexadecimal digits without separators, e.g. "0A1B2C3D4E5F".
        /// </summary>
        public string Address => ToString("");

        public string ToString(string separator)
        {
            return string.Join(separator, _bytes.Select(b => b.ToString("X2")));
        }

        public bool IsEqyals(BleAddress other)
        {
            return other != null && _bytes.SequenceEqual(other._bytes);
        }
    }
}
