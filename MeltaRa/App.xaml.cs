/*
 * Sets the resource culture from the platform localize service before building the side-menu root
 * page, so the menu titles use localized strings.
 */
using Xamarin.Forms;

namespace MeltaRa
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
		    Resource.Culture = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            MainPage = new MainMDPage();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
