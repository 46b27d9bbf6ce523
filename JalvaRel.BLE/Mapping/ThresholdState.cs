/*
 * Threshold levels ordered by severity, from Undefined lowest to Alarm highest.
 */
namespace JalvaRel.BLE.Mapping
{
    public enum ThresholdState
    {
        Undefined = -1,
        Ok = 0,
        Warning = 1,
        Alarm = 2
    }
}
