/*
 * Two save modes for a signal, Default and Ignore, stored as one byte.
 */
namespace JalvaRel.BLE.Mapping
{
    public enum SignalSaveMode : byte
    {
        Default = 0,
        Ignore = 1
    }
}
