/*
 * Serves as a XAML markup extension that returns the resource text stored under the key in Text,
 * in the culture the ILocalize service gave at construction, or the key itself when no entry
 * exists.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MeltaRa
{
    [ContentProperty("Text")]
    public class ResourceExtension : IMarkupExtension
    {
        private readonly CultureInfo _cultureInfo;

        #region Id

        const string ResourceId = "MeltaRa.Resource";

        #endregion

        public ResourceExtension()
        {
            // Read once per instance, so a later language change reaches only extensions created
            // afterwards.
            _cultureInfo = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
        }

        #region Text

        public string Text { get; set; }

        #endregion

        #region Methods

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // With no key set, an empty string is returned and no lookup is made.
            if (Text == null)
                return string.Empty;

            ResourceManager resourceManager = new ResourceManager(ResourceId, typeof(ResourceExtension).GetTypeInfo().Assembly);
            var localizedText = resourceManager.GetString(Text, _cultureInfo);

            if (localizedText == null)
                localizedText = Text;

            return localizedText;
        }

        #endregion
    }
}
