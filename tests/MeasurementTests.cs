/*
 * Runs the measuring flow on a started app. Status fills in the initial values and waits on the
 * device status page for the feed's two devices. Measure selects the first device, and Capture
 * adds a value at each of −90, 0 and 90 degrees as the feed turns the device there. Pump runs the
 * main-thread queue that brings in broadcasts until a condition holds. Reports are read back from
 * the Reports folder, which the shared data folder keeps across tests, so NewestReport takes the
 * one written last.
 */
using System.IO;
using System.Linq;
using FormsHost;
using MeltaRa;
using MeltaRa.Models;
using MeltaRa.Views;
using SkiaSharp;
using SolmedexLibrary;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Device status, measurement and alignment on the broadcasts of the sample feed: device
    /// 196:127:81:10:18:1 turns through -90, 0 and 90 degrees, a second one stays at 12.5.
    /// </summary>
    public class MeasurementTests
    {
        static DeviceStatusPage Status(MainMDPage main)
        {
            var initial = AppHost.Open(main, 0);
            var entries = AppHost.Entries(initial);
            // The same numbers as the resumed report's initial values below: 100, 200, 300 and 50.
            HostPlatform.Type(entries[0], "100");
            HostPlatform.Type(entries[1], "200");
            HostPlatform.Type(entries[2], "300");
            HostPlatform.Type(entries[4], "50");
            AppHost.Tap(initial, "LabelNextStep");
            var status = (DeviceStatusPage)AppHost.Front(main);
            AppHost.Pump(() => status.Items.Count == 2);
            return status;
        }

        /// <summary>Selects the first device and captures the three angles.</summary>
        static LiteMeasurementPage Measure(MainMDPage main)
        {
            var status = Status(main);
            var list = status.FindByName<ListView>("AddressListView");
            ((IListViewController)list).NotifyRowTapped(0, list.TemplatedItems[0]);
            AppHost.Tap(status, "LabelNextStep");
            return Capture((LiteMeasurementPage)AppHost.Front(main));
        }

        static LiteMeasurementPage Capture(LiteMeasurementPage page)
        {
            var add = page.FindByName<Label>("LabelAddValue");
            foreach (var angle in new[] { -90, 0, 90 })
            {
                // The leading space keeps " 90.0°" from matching "-90.0°" and " 0.0°" from
                // matching "90.0°", so each tap waits for its own angle.
                AppHost.Pump(() => add.IsEnabled && page.DeviceAngle.EndsWith($" {angle:0.0}°"));
                AppHost.Tap(page, "LabelAddValue");
            }
            return page;
        }

        static string NewestReport() =>
            new DirectoryInfo(Path.Combine(AppHost.DataFolder, "Reports")).GetFiles().OrderBy(saved => saved.LastWriteTimeUtc).Last().FullName;

        [Fact]
        public void DevicesAreListedAndMeasuringWaitsForOneToBeSelected()
        {
            var main = AppHost.Start();
            var status = Status(main);

            Assert.Equal(new[] { "196:127:81:10:18:1", "196:127:81:10:18:2" }, status.Items.Select(item => item.AddressString));
            AppHost.Tap(status, "LabelNextStep");
            // Next step with no device selected leaves the status page in front.
            Assert.Same(status, AppHost.Front(main));

            var list = status.FindByName<ListView>("AddressListView");
            ((IListViewController)list).NotifyRowTapped(1, list.TemplatedItems[1]);
            // Refreshing empties the list at once. Next step is refused while the list is empty
            // and accepted once Pump sees both devices again, with no new tap on a row.
            list.BeginRefresh();
            Assert.Empty(status.Items);
            AppHost.Tap(status, "LabelNextStep");
            Assert.Same(status, AppHost.Front(main));
            // The tapped second device is the one at 12.5°, so the sample shown is that device's.
            AppHost.Pump(() => status.Items.Count == 2 && status.Sample.AngleDegrees == "12.5 °");
            Assert.False(list.IsRefreshing);
            Assert.Equal(("64 %", $"5000 {Resource.mkm}"), (status.Sample.ChargePercent, status.Sample.Channel0mkm));
            AppHost.Tap(status, "LabelNextStep");

            Assert.IsType<LiteMeasurementPage>(AppHost.Front(main));
        }

        [Fact]
        public void ThreeAnglesAreCapturedAgainAfterRepeatAndCompleteSavesTheReportAndShowsIt()
        {
            var main = AppHost.Start();
            var page = Measure(main);

            // After three captures the add label is hidden; Repeat shows it again for a new round
            // of three.
            Assert.False(page.FindByName<Label>("LabelAddValue").IsVisible);
            AppHost.Tap(page, Resource.Repeat);
            Assert.True(page.FindByName<Label>("LabelAddValue").IsVisible);
            Capture(page);
            Assert.True(AppHost.Paint(page) > 0);
            AppHost.Tap(page, Resource.Complete);

            Assert.IsType<ReportWebPage>(AppHost.Front(main));
            // The vertical angle below works out as asin(−0.1) ≈ −5.74° less −7.16°, the mean of
            // 13.49° and −27.82°, which gives 1.42°.
            var report = SerializeHelper.DeserializeFile<SolmedexReport>(NewestReport());
            Assert.Equal("196:127:81:10:18:1", report.SelectedDevice.AddressString);
            // asin(-30/300) less the mean of asin(70/300) at 90 and asin(-140/300) at -90 degrees.
            Assert.Equal(1.42, report.StartResult.Vertical.Angle, 2);
            // Complete saves the report with no final result; the alignment test fills one in
            // through a second round.
            Assert.Null(report.FinalResult);
        }

        [Fact]
        public void RepeatOnAResumedReportCalculatesWithTheReportsInitialValues()
        {
            var main = AppHost.Start();
            // Emptied so that only the report can supply the distances the calculation needs.
            StaticSettings.InitialValues = new SolmedexInitialValues();
            var report = new SolmedexReport
            {
                FileName = "resumed",
                Operator = new SolmedexOperator(),
                InitialValues = new SolmedexInitialValues { Distance0 = 100, Distance1 = 200, Distance2 = 300, OffsetError = 50 },
                SelectedDevice = new SolmedexBluetoothAddress(new byte[] { 196, 127, 81, 10, 18, 1 })
            };
            // Not awaited, because Front reads the pushed page right after.
            main.Detail.Navigation.PushAsync(new LiteMeasurementPage(report));
            var page = Capture((LiteMeasurementPage)AppHost.Front(main));
            // Repeat starts a second round, so the saved result comes from recalculating.
            AppHost.Tap(page, Resource.Repeat);
            Capture(page);
            AppHost.Tap(page, Resource.Complete);

            // The shifts grow with the report's distances, which the settings' zeros would drop.
            Assert.Equal(-75.93, SerializeHelper.DeserializeFile<SolmedexReport>(NewestReport()).StartResult.Vertical.Shift1, 2);
        }

        [Fact]
        public void TheFaceBlinksNoMarkerWhenNoneIsPrompted()
        {
            // Draws the face on a 1080 by 1080 bitmap and returns its pixels as one string, so two
            // drawings are equal only pixel for pixel.
            string Face(SolmedexCalculation calculation, bool state)
            {
                using (var bitmap = new SKBitmap(1080, 1080))
                using (var canvas = new SKCanvas(bitmap))
                {
                    CallaRen.SolmedexModelFace.DrawModel(canvas, bitmap.Info, calculation, 0, state);
                    return string.Concat(bitmap.Pixels);
                }
            }

            // A calculation on empty initial values prompts, so its two blink states differ; with
            // no calculation the two states match.
            var prompting = new SolmedexCalculation(new SolmedexInitialValues());
            Assert.NotEqual(Face(prompting, false), Face(prompting, true));
            Assert.Equal(Face(null, false), Face(null, true));
        }

        [Fact]
        public void AlignmentShowsTheVerticalShiftsThenTheLiveHorizontalOnesAndGoesBackToMeasuring()
        {
            var main = AppHost.Start();
            var page = Measure(main);

            AppHost.Tap(page, "LabelNextStep");
            // Next step saves the report; its path is kept to check that later steps update this
            // same file.
            var file = NewestReport();
            var alignment = Assert.IsType<AlignmentPage>(AppHost.Front(main));
            Assert.Equal(Resource.ShiftResult1, alignment.FindByName<Label>("LabelMessage").Text);
            Assert.True(AppHost.Paint(alignment) > 0);
            // After Done the canvas draws nothing until the horizontal angle shows.
            AppHost.Tap(alignment, "Done");
            Assert.Equal(0, AppHost.Paint(alignment));
            var angle = alignment.FindByName<Label>("HAngle");
            AppHost.Pump(() => angle.Text != null && angle.IsVisible);
            Assert.True(AppHost.Paint(alignment) > 0);
            // FrameAlert appears as broadcasts come in; Done1 leads back to measuring with the
            // start result saved.
            AppHost.Pump(() => alignment.FindByName<Frame>("FrameAlert").IsVisible);
            AppHost.Tap(alignment, "Done1");
            Assert.NotNull(SerializeHelper.DeserializeFile<SolmedexReport>(file).StartResult);

            // A new round of three angles and Complete writes the final result into the same
            // report file.
            AppHost.Tap(Capture(Assert.IsType<LiteMeasurementPage>(AppHost.Front(main))), Resource.Complete);

            Assert.NotNull(SerializeHelper.DeserializeFile<SolmedexReport>(file).FinalResult);
        }
    }
}
