/*
 * One decoded 16-bit word with its computed signal address; ToString gives, for example, "20: 48".
 */
namespace JalvaRel.BLE
{
    public class BleSignal
    {
        public ushort Address { get; internal set; }

        public ushort Value { get; internal set; }

        public override string ToString()
        {
            return Address.ToString() + ": " + Value.ToString();
        }
    }
}
