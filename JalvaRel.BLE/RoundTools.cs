/*
 * Rounds a value to fewer decimals the larger its magnitude, for display.
 */
using System;

namespace JalvaRel.BLE
{
    public static class RoundTools
    {
        public static double SmartRound(this double value)
        {
            double val = Math.Abs(value);

            // The branch is chosen by magnitude, ignoring sign: 12.345 gives 12.3, -0.0123 gives
            // -0.012, and exactly 100 falls to the one-decimal branch; Math.Round rounds midpoints
            // to even.
            if (val > 100)
                return Math.Round(value);
            else if (val > 10)
                return Math.Round(value, 1);
            else if (val > 1.0)
                return Math.Round(value, 2);
            else if (val > 0.1)
                return Math.Round(value, 2);
            else if (val > 0.01)
                return Math.Round(value, 3);
            else if (val > 0.001)
                return Math.Round(value, 4);
            else
                return Math.Round(value, 6);
        }
    }
}
