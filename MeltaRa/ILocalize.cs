/*
 * A platform hook that reports the device's current culture.
 */
using System.Globalization;

namespace MeltaRa
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
    }
}
