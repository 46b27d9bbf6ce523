/*
 * Register encodings for a signal; Float, UInt32 and Int32 span two registers.
 */
namespace JalvaRel.BLE.Mapping
{
    public enum SignalDataType
    {
        UInt16,
        Int16,
        Float,
        UInt32,
        Int32
    }
}
