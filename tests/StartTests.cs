/*
 * Checks that starting the app reads the initial values and the operator from the stored
 * application properties into StaticSettings. It also checks that values typed into pages are
 * stored by the time the app sleeps, so that the next start reads them back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FormsHost;
using MeltaRa;
using MeltaRa.Models;
using MeltaRa.Start;
using MeltaRa.Views;
using SolmedexLibrary;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsMainPageWithInitialValuesAndOperatorFromProperties()
        {
            // The properties are written through the platform before Start, so they are what the
            // app finds when it loads.
            AppHost.Platform.SerializePropertiesAsync(new Dictionary<string, object>
            {
                ["InitialValues"] = SerializeHelper.SerializeToString(new SolmedexInitialValues { Distance0 = 120, IdEngine = "M-7" }),
                ["Operator"] = SerializeHelper.SerializeToString(new SolmedexOperator { Name = "Petrov" })
            }).Wait();

            var page = AppHost.Start();

            Assert.IsType<MainMDPageMaster>(page.Master);
            Assert.IsType<FileExplorerPage>(((NavigationPage)page.Detail).CurrentPage);
            Assert.Equal(120, StaticSettings.InitialValues.Distance0);
            Assert.Equal("M-7", StaticSettings.InitialValues.IdEngine);
            Assert.Equal("Petrov", StaticSettings.Operator.Name);
        }

        [Fact]
        public void SettingsEditedBeforeSleepAreReadBackByTheNextStart()
        {
            var main = AppHost.Start();
            // The first entry on menu page 0 sets Distance0, and the first entry on page 2 sets
            // the operator name.
            HostPlatform.Type(AppHost.Entries(AppHost.Open(main, 0))[0], "77");
            HostPlatform.Type(AppHost.Entries(AppHost.Open(main, 2))[0], "Ivanov");
            // Both events are sent before the settings are wiped, so whatever stores them has
            // already run.
            main.SendDisappearing();
            Application.Current.SendSleep();
            // Wiping StaticSettings means the asserts can only pass if Start reads the values back
            // from the stored properties.
            StaticSettings.InitialValues = new SolmedexInitialValues();
            StaticSettings.Operator = new SolmedexOperator();

            AppHost.Start();

            Assert.Equal(77, StaticSettings.InitialValues.Distance0);
            Assert.Equal("Ivanov", StaticSettings.Operator.Name);
        }
    }
}
