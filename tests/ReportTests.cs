/*
 * Builds one filled report, shows it on its web page inside the hosted app, and checks the
 * generated HTML, the PDF export, Save As, going on to measure, and editing. Show pumps until the
 * HTML source is set, so every later check reads finished HTML. Choose then drives the page menu
 * by item number. Saved gives the path where a report of a given name is written, under the data
 * folder's Reports folder.
 */
using System;
using System.IO;
using System.Linq;
using FormsHost;
using MeltaRa;
using MeltaRa.Models;
using MeltaRa.Views;
using PdfSharpCore.Pdf.IO;
using SkiaSharp;
using SolmedexLibrary;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    /// <summary>The report page, its menu, PDF export and the report editor.</summary>
    public class ReportTests
    {
        /// <summary>
        /// Each flag set here shows in the status icons that the first test expects. FileName
        /// "coupling" names both the saved report and the PDF.
        /// </summary>
        static SolmedexReport Report() => new SolmedexReport
        {
            Date = new DateTime(2026, 12, 1, 9, 30, 0),
            FileName = "coupling",
            Comment = "Shims <2 mm> & bolts",
            Operator = new SolmedexOperator { Name = "Petrov", CompanyName = "Vector" },
            InitialValues = new SolmedexInitialValues { Distance0 = 100, Distance1 = 200, Distance2 = 300, AngularError = 0.05, OffsetError = 50, IdEngine = "P-7" },
            SelectedDevice = new SolmedexBluetoothAddress(new byte[] { 196, 127, 81, 10, 18, 1 }),
            StartResult = new SolmedexResult
            {
                Vertical = new SolmedexSideResult { Angle = 1.4234, Offset = -91.4, Shift0 = -78.2, Shift1 = -76.2, IsOffsetOk = true },
                Horizontal = new SolmedexSideResult { Angle = 20.66, Offset = -23, Shift0 = 153, Shift1 = 189, IsAngleOk = true }
            }
        };

        /// <summary>Shows the report's page, as opening a report does, once its HTML is loaded.</summary>
        static ReportWebPage Show(MainMDPage main, SolmedexReport report)
        {
            var page = new ReportWebPage(report);
            main.Detail.Navigation.PushAsync(page);
            AppHost.Pump(() => Html(page) != null);
            return page;
        }

        static string Html(ReportWebPage page) => (page.FindByName<WebView>("WebViewReport").Source as HtmlWebViewSource)?.Html;

        /// <summary>Opens the page's menu and picks the item of that number.</summary>
        static void Choose(ReportWebPage page, int item)
        {
            AppHost.Menu(page);
            AppHost.Platform.Answer($"{item}");
        }

        static string Saved(string name) => Path.Combine(AppHost.DataFolder, "Reports", $"{name}.{FileExplorerHelper.ReportFileExtension}");

        [Fact]
        public void TheReportIsShownWithItsValuesItsPictureAndItsStatusIcons()
        {
            var html = Html(Show(AppHost.Start(), Report()));

            // The comment must appear HTML-escaped. The angle 1.4234 must appear with two decimals
            // in the current culture's number format.
            foreach (var value in new[] { "Petrov", "Vector", "P-7", "Shims &lt;2 mm&gt; &amp; bolts", "196:127:81:10:18:1", $"{1.42:0.00}", "-91", "-78", "189" })
                Assert.Contains(value, html);
            // Offsets are shown as whole numbers, so -91.4 must appear as -91 and never with its
            // fraction.
            Assert.DoesNotContain("-91.4", html);
            // The first src attribute holds the picture. It must decode to a bitmap with at least
            // one visible pixel whose red is below 128.
            var picture = html.Split("src=\"")[1].Split('"')[0];
            using (var bitmap = SKBitmap.Decode(picture))
                Assert.Contains(bitmap.Pixels, pixel => pixel.Alpha > 0 && pixel.Red < 128);
            // Every later src is a status icon and is compared by file name alone.
            var icons = html.Split("src=\"").Skip(2).Select(src => Path.GetFileName(src.Split('"')[0])).ToArray();
            // Read as angle then offset per side, this order fits Report(). The vertical side
            // (angle not ok, offset ok) gives delete then done. The horizontal side (angle ok,
            // offset not ok) gives done then delete.
            Assert.Equal(new[] { "delete.png", "done.png", "", "", "done.png", "delete.png", "", "" }, icons);
        }

        [Fact]
        public void PdfExportWritesOneA4PageNamedAfterTheReport()
        {
            var page = Show(AppHost.Start(), Report());

            // Item 2 is the PDF export. The file lands in the data folder's Documents folder,
            // named after the report's FileName.
            Choose(page, 2);

            var pdf = Path.Combine(AppHost.DataFolder, "Documents", "coupling.pdf");
            using (var document = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
            {
                Assert.Equal(1, document.PageCount);
                // These are A4 dimensions in points, with the page size truncated to whole
                // numbers.
                Assert.Equal((595, 842), ((int)document.Pages[0].Width.Point, (int)document.Pages[0].Height.Point));
            }
        }

        [Fact]
        public void SaveAsRefusesAnEmptyNameAndCopiesTheReportUnderAName()
        {
            var page = Show(AppHost.Start(), Report());
            var frame = page.FindByName<Frame>("FrameSaveAs");

            Choose(page, 3);
            Assert.True(frame.IsVisible);
            // Cancel hides the frame without saving anything.
            AppHost.Tap(page, Resource.Cancel);
            Assert.False(frame.IsVisible);
            Choose(page, 3);
            // With the name entry left empty, Ok still closes the frame, but no report file with
            // an empty name is written.
            AppHost.Tap(page, "Ok");
            Assert.False(frame.IsVisible);
            Assert.False(File.Exists(Saved("")));
            Choose(page, 3);
            HostPlatform.Type(page.FindByName<Entry>("entryFileName"), "pump");
            AppHost.Tap(page, "Ok");

            // The comment comes back from the file unescaped, so the escaping seen in the HTML is
            // not what gets stored.
            Assert.Equal("Shims <2 mm> & bolts", SerializeHelper.DeserializeFile<SolmedexReport>(Saved("pump")).Comment);
            Choose(page, 2);
            // After Save As, the PDF export uses the new name.
            Assert.True(File.Exists(Path.Combine(AppHost.DataFolder, "Documents", "pump.pdf")));
        }

        [Fact]
        public void ContinuingGoesBackToMeasuringOnlyWithADeviceAndInitialValues()
        {
            var main = AppHost.Start();
            var report = Report();
            // With no device, item 4 must leave the report page in front.
            report.SelectedDevice = null;
            var page = Show(main, report);

            Choose(page, 4);
            Assert.Same(page, AppHost.Front(main));
            // A second, complete report pushed on top does go on to the measurement page.
            Choose(Show(main, Report()), 4);

            Assert.IsType<LiteMeasurementPage>(AppHost.Front(main));
        }

        [Fact]
        public void EditingSavesTheCommentOperatorAndIconAndShowsThem()
        {
            var picture = AppHost.UsePicture();
            var main = AppHost.Start();
            var report = Report();
            var page = Show(main, report);

            Choose(page, 1);
            var edit = Assert.IsType<EditReportPage>(AppHost.Front(main));
            HostPlatform.Type(edit.Descendants().OfType<Editor>().Single(), "Realigned");
            HostPlatform.Type(AppHost.Entries(edit)[0], "Sidorov");
            AppHost.Tap(edit, "IconImg");
            // The icon path is set asynchronously after the tap, so the test pumps until one
            // appears.
            AppHost.Pump(() => edit.Report.Operator.CompanyIcon != null);
            // The shown report keeps its old operator name while editing, so changes stay on the
            // edit page's report until it is saved.
            Assert.Equal("Petrov", report.Operator.Name);
            // Leaving through the menu saves the edited report and returns to the report page.
            AppHost.Menu(edit);

            Assert.Same(page, AppHost.Front(main));
            var saved = SerializeHelper.DeserializeFile<SolmedexReport>(Saved("coupling"));
            Assert.Equal(("Realigned", "Sidorov", "Vector"), (saved.Comment, saved.Operator.Name, saved.Operator.CompanyName));
            Assert.Equal(File.ReadAllBytes(picture), File.ReadAllBytes(saved.Operator.CompanyIcon));
            // The report page's HTML is rebuilt after returning, so the test waits until both new
            // values appear in it.
            AppHost.Pump(() => Html(page).Contains("Sidorov") && Html(page).Contains("Realigned"));
        }
    }
}
