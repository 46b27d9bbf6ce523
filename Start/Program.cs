/*
 * The host's start, doing a phone platform's part: it puts the Forms platform in place, registers
 * the app's platform services, creates App and shows its main page. The console stands in for the
 * touch screen: a menu entry's number opens that entry, an empty line prints the page in front and
 * numbers its controls, which "#N" taps or types into, and a number answers an open alert.
 * It runs until it is stopped; the app then goes to sleep, which keeps its properties.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using BleFeed;
using FormsHost;
using JalvaRel.BLE;
using MeltaRa.Models;
using PdfSharp.Xamarin.Forms.Contracts;
using Xamarin.Forms;

namespace MeltaRa.Start
{
    public static class Program
    {
        public static void Main()
        {
            var dataFolder = Environment.GetEnvironmentVariable("MELTARA_DATA") ?? "MeltaRaData";
            var platform = CreatePlatform(dataFolder, Environment.GetEnvironmentVariable("MELTARA_BLE_FEED"), Environment.GetEnvironmentVariable("MELTARA_CULTURE"));
            var stop = new CancellationTokenSource();
            App app = null;
            platform.BeginInvokeOnMainThread(() =>
            {
                app = StartApp(platform);
                PrintMenu((MainMDPage)app.MainPage);
            });
            Action quit = () => platform.BeginInvokeOnMainThread(() =>
            {
                app.MainPage.SendDisappearing();
                app.SendSleep();
                stop.Cancel();
            });
            using (PosixSignalRegistration.Create(PosixSignal.SIGINT, context => { context.Cancel = true; quit(); }))
            using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, context => { context.Cancel = true; quit(); }))
            {
                Task.Run(() =>
                {
                    string line;
                    while ((line = Console.ReadLine()) != null)
                    {
                        var input = line.Trim();
                        platform.BeginInvokeOnMainThread(() => Tap(platform, (MainMDPage)app.MainPage, input));
                    }
                });
                platform.Run(stop.Token);
            }
        }

        /// <summary>
        /// Puts the Forms platform in place and registers the app's platform services: files under
        /// dataFolder, broadcasts replayed from feedFile, and the culture named, if any.
        /// </summary>
        public static HostPlatform CreatePlatform(string dataFolder, string feedFile, string culture)
        {
            var platform = new HostPlatform(Path.Combine(dataFolder, "PropertyStore.forms"));
            // A phone gives the app a personal documents folder, where the report's picture is drawn.
            Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create);
            DependencyService.RegisterSingleton<ILocalize>(new Localize(culture));
            DependencyService.RegisterSingleton<IFileExplorer>(new FileExplorerService(dataFolder));
            DependencyService.RegisterSingleton<IPDFHandler>(new PdfHandler());
            DependencyService.RegisterSingleton<IBleDataAdapter>(new FileBleDataAdapter(feedFile, TimeSpan.FromMilliseconds(200)));
            return platform;
        }

        /// <summary>Creates App and shows its main page, as a phone does when the app starts.</summary>
        public static App StartApp(HostPlatform platform)
        {
            var app = new App();
            platform.Show(app.MainPage);
            app.SendStart();
            return app;
        }

        /// <summary>
        /// While an alert or action sheet is open, a button's number answers it. Otherwise a menu
        /// entry's number opens that entry, "#N" taps and "#N text" types into the page's control
        /// N, "back" is the back button, an empty line prints the page in front with its controls,
        /// and anything else prints the menu.
        /// </summary>
        private static void Tap(HostPlatform platform, MainMDPage page, string input)
        {
            if (platform.Answer(input))
                return;
            var menu = ((MainMDPageMaster)page.Master).ListView;
            var item = menu.ItemsSource.Cast<MDPageMenuItem>().FirstOrDefault(entry => $"{entry.Id}" == input);
            if (item != null)
                menu.SelectedItem = item;
            else if (input.StartsWith("#"))
                platform.Touch(input);
            else if (input == "back")
                page.SendBackButtonPressed();
            else if (input.Length == 0)
                platform.Print(((NavigationPage)page.Detail).CurrentPage);
            else
                PrintMenu(page);
        }

        private static void PrintMenu(MainMDPage page)
        {
            foreach (MDPageMenuItem item in ((MainMDPageMaster)page.Master).ListView.ItemsSource)
                Console.WriteLine($"{item.Id}: {item.Title}");
        }
    }
}
