/*
 * Picks the higher of two states by enum value; for example, Warning and Alarm give Alarm.
 */
namespace JalvaRel.BLE.Mapping
{
    public static class ThresholdTools
    {
        public static ThresholdState MaxState(this ThresholdState a, ThresholdState b)
        {
            if (a > b)
                return a;
            else
                return b;
        }

    }
}
