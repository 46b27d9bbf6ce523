/*
 * Drives the hosted app the way a user would. Each test starts the main page, opens pages by menu
 * index, types into entries or taps named elements, then checks what was stored in
 * Application.Current.Properties or on disk. The first test covers the operator's name, company
 * and icon. The second lists, opens and deletes a report through the file explorer. The third
 * applies a report's initial values from the explorer menu.
 */
using System;
using System.IO;
using System.Linq;
using FormsHost;
using MeltaRa.Models;
using MeltaRa.Views;
using SolmedexLibrary;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    public class OperatorAndFilesTests
    {
        [Fact]
        public void OperatorNameCompanyAndIconAreKeptWhenThePageGoes()
        {
            // This is set before the app starts, so tapping the icon image picks this picture and
            // a file path is stored for it.
            AppHost.UsePicture();
            var main = AppHost.Start();
            var page = AppHost.Open(main, 2);
            var entries = AppHost.Entries(page);

            HostPlatform.Type(entries[0], "Sidorov");
            HostPlatform.Type(entries[1], "Vector");
            AppHost.Tap(page, "IconImg");
            // Opening another page makes the operator page go, which is when the test expects the
            // operator to be written into the properties.
            AppHost.Open(main, 0);

            var kept = SerializeHelper.DeserializeString<SolmedexOperator>((string)Application.Current.Properties["Operator"]);
            Assert.Equal(("Sidorov", "Vector"), (kept.Name, kept.CompanyName));
            Assert.True(File.Exists(kept.CompanyIcon));
        }

        [Fact]
        public void ReportsAreListedOpenedAndDeleted()
        {
            var main = AppHost.Start();
            var path = FileExplorer.SavePublicReport("pump.rep", new SolmedexReport { Date = DateTime.Now, InitialValues = new SolmedexInitialValues() });
            var explorer = (FileExplorerPage)AppHost.Open(main, 3);
            var list = explorer.FindByName<ListView>("FileListView");
            // The row is looked up by full path, so the test depends neither on the list's order
            // nor on other reports in the folder.
            var row = explorer.FileNames.ToList().FindIndex(file => file.FullName == path);
            var cell = (ViewCell)list.TemplatedItems[row];

            ((IListViewController)list).NotifyRowTapped(row, cell);
            // Answers the prompt raised by the tap with its first choice, which here opens the
            // report's page.
            AppHost.Platform.Answer("1");
            Assert.IsType<ReportWebPage>(AppHost.Front(main));
            main.SendBackButtonPressed();
            AppHost.Tap(cell.View, "delete.png");
            AppHost.Platform.Answer("1");

            Assert.False(File.Exists(path));
            Assert.DoesNotContain(explorer.FileNames, file => file.FullName == path);
        }

        [Fact]
        public void ApplyLoadsTheInitialValuesOfAReportAndNothingWithoutASelection()
        {
            var main = AppHost.Start();
            // The settings are reset first, so a Distance2 of 45 afterwards can only have come
            // from the report.
            StaticSettings.InitialValues = new SolmedexInitialValues();
            var path = FileExplorer.SavePublicReport("kept.rep", new SolmedexReport { InitialValues = new SolmedexInitialValues { Distance2 = 45 } });
            var explorer = new FileExplorerPage(new[] { path });
            main.Detail.Navigation.PushAsync(explorer);
            var list = explorer.FindByName<ListView>("FileListView");

            // With no row selected, the menu action leaves the explorer in front.
            AppHost.Menu(explorer);
            Assert.Same(explorer, AppHost.Front(main));
            ((IListViewController)list).NotifyRowTapped(0, list.TemplatedItems[0]);
            AppHost.Menu(explorer);

            Assert.NotSame(explorer, AppHost.Front(main));
            Assert.Equal(45, StaticSettings.InitialValues.Distance2);
        }
    }
}
