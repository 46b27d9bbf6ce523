using System;
using System.Collections.Generic;
using System.IO;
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
            var dataFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var platform = Program.CreatePlatform(dataFolder, null, null);
            platform.SerializePropertiesAsync(new Dictionary<string, object>
            {
                ["InitialValues"] = SerializeHelper.SerializeToString(new SolmedexInitialValues { Distance0 = 120, IdEngine = "M-7" }),
                ["Operator"] = SerializeHelper.SerializeToString(new SolmedexOperator { Name = "Petrov" })
            }).Wait();

            var app = Program.StartApp(platform);

            var page = Assert.IsType<MainMDPage>(app.MainPage);
            Assert.IsType<MainMDPageMaster>(page.Master);
            Assert.IsType<FileExplorerPage>(((NavigationPage)page.Detail).CurrentPage);
            Assert.Equal(120, StaticSettings.InitialValues.Distance0);
            Assert.Equal("M-7", StaticSettings.InitialValues.IdEngine);
            Assert.Equal("Petrov", StaticSettings.Operator.Name);
        }
    }
}
