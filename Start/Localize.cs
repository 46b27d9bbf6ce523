/*
 * The host's ILocalize: the culture that the setting names, or else the current one.
 */
using System.Globalization;

namespace MeltaRa.Start
{
    public class Localize : ILocalize
    {
        private readonly string _culture;

        public Localize(string culture)
        {
            _culture = culture;
        }

        public CultureInfo GetCurrentCultureInfo()
        {
            return string.IsNullOrEmpty(_culture) ? CultureInfo.CurrentUICulture : new CultureInfo(_culture);
        }
    }
}
