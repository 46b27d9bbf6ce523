/*
 * Guides a shaft alignment in two stages. The constructor computes the full result once and shows
 * the vertical corrections. Tapping Done switches the page to horizontal mode and subscribes to
 * the Bluetooth adapter. After that, each parsed sensor sample is handled on the main thread: it
 * is checked against 90° and, if accepted, used to recompute and show the horizontal result and to
 * repaint the canvas. The paint handler reads _isHorizontal to choose between the vertical and
 * horizontal drawing. Done1 replaces the detail page with the measurement page, and the
 * subscription is removed when the page disappears.
 */
using SolmedexLibrary;
using CallaRen;
using JalvaRel.BLE;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MeltaRa.Models;
using SkiaSharp.Views.Forms;
using SkiaSharp;

namespace MeltaRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlignmentPage : ContentPage
    {
        /// <summary>
        /// Supplies the one-time full result, the per-sample horizontal results and the AngleDelta
        /// tolerance for the 90° check.
        /// </summary>
        SolmedexCalculation _solmedexCalculation;
        /// <summary>
        /// Set only by Done_Tapped. It selects which drawing the paint handler uses and turns on
        /// the 90° gate in Adapter_NewData.
        /// </summary>
        bool _isHorizontal;
        SolmedexResult _result;
        SolmedexModel2D _model2D;
        /// <summary>
        /// Stays null until the first accepted sample arrives, and the paint handler draws nothing
        /// while it is null.
        /// </summary>
        SolmedexSideResult _hSideResult;
        SolmedexReport _report;

        public string DeviceAngle
        {
            get => _deviceAngle;
            set
            {
                _deviceAngle = value;
                OnPropertyChanged("DeviceAngle");
            }
        }
        /// <summary>
        /// The XAML toolbar item binds to DeviceAngle through x:Reference, so the setter's
        /// OnPropertyChanged is what refreshes the toolbar text.
        /// </summary>
        string _deviceAngle = string.Empty;

        /// <summary>
        /// Builds only the XAML tree. The calculation, result and model stay null and nothing is
        /// rendered.
        /// </summary>
        public AlignmentPage()
        {
            InitializeComponent();
        }

        public AlignmentPage(SolmedexCalculation solmedexCalculation, SolmedexReport report)
        {   
            InitializeComponent();
            _solmedexCalculation = solmedexCalculation;
            // Computed once. Later sensor samples never change the vertical values.
            _result = _solmedexCalculation.Calculate();
            _model2D = new SolmedexModel2D(_solmedexCalculation.Model);
            _report = report;

            VerticalRender();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Detaches the handler that Done_Tapped attached. Removing a handler that was never
            // added does nothing, so leaving before the switch is harmless.
            BluetoothUtils.Adapter.NewData -= Adapter_NewData;
            base.OnDisappearing();
        }

        void VerticalRender()
        {
            LabelMessage.Text = GetText(_result.Vertical);

            // Only the magnitude, rounded to a whole number, is shown, and the arrow carries the
            // sign. For example, Shift0 = -12.4 shows "12" with ArrowV0 turned to 180.
            Label0.Text = string.Format("{0:0} {1}", Math.Abs(_result.Vertical.Shift0), Resource.mkm);
            Label1.Text = string.Format("{0:0} {1}", Math.Abs(_result.Vertical.Shift1), Resource.mkm);

            // These arrows are turned but never set back to 0, which holds only because
            // VerticalRender runs once.
            if (_result.Vertical.Shift0 < 0)
            {
                ArrowV0.Rotation = 180;
            }
            if (_result.Vertical.Shift1 < 0)
            {
                ArrowV1.Rotation = 180;
            }
        }

        void HorizontalRender()
        {
            // The angle shows two decimals (0.456 gives "0.46°"). The offset keeps its sign,
            // unlike the two shift labels.
            HAngle.Text = string.Format("{0:0.00}{1}", _hSideResult.Angle, "°");
            HOffset.Text = string.Format("{0:0} {1}", _hSideResult.Offset, Resource.mkm);

            HOffset0.Text = string.Format("{0:0} {1}", Math.Abs(_hSideResult.Shift0), Resource.mkm);
            HOffset1.Text = string.Format("{0:0} {1}", Math.Abs(_hSideResult.Shift1), Resource.mkm);

            if (_hSideResult.IsAngleOk)
            {
                // The image is reassigned only when the text of its current source lacks the
                // target file name, so a repeated state does not reload the image on every sample.
                if (ImgHAngle.Source == null || !ImgHAngle.Source.ToString().Contains("done.png"))
                {
                    ImgHAngle.Source = "done.png";
                }
            }
            // This is the complement of the check above, so exactly one icon is chosen.
            if (!_hSideResult.IsAngleOk)
            {
                if (ImgHAngle.Source == null || !ImgHAngle.Source.ToString().Contains("delete.png"))
                {
                    ImgHAngle.Source = "delete.png";
                }
            }

            if (_hSideResult.IsOffsetOk)
            {
                if (ImgHOffset.Source == null || !ImgHOffset.Source.ToString().Contains("done.png"))
                {
                    ImgHOffset.Source = "done.png";
                }
            }
            if (!_hSideResult.IsOffsetOk)
            {
                if (ImgHOffset.Source == null || !ImgHOffset.Source.ToString().Contains("delete.png"))
                {
                    ImgHOffset.Source = "delete.png";
                }
            }

            // These arrows are set both ways because the shifts change with each sample.
            if (_hSideResult.Shift0 < 0)
            {
                ArrowH0.Rotation = 180;
            }
            else
            {
                ArrowH0.Rotation = 0;
            }
            if (_hSideResult.Shift1 < 0)
            {
                ArrowH1.Rotation = 180;
            }
            else
            {
                ArrowH1.Rotation = 0;
            }
        }

        /// <summary>
        /// Picks advice from the signs of the two shifts. Both negative gives ShiftResult1; both
        /// positive gives ShiftResult7; negative then positive gives ShiftResult5; positive then
        /// negative gives ShiftResult6. With one shift zero, the other's sign selects ShiftResult3
        /// (positive) or ShiftResult2 (negative), for example 0 and 5 gives ShiftResult3. Both zero
        /// returns an empty string.
        /// </summary>
        string GetText(SolmedexSideResult verticalResult)
        {
            string message = string.Empty;

            if (verticalResult.Shift0 < 0 && verticalResult.Shift1 < 0)
            {
                message = string.Format("{0}",
                    Resource.ShiftResult1);
            }
            else if (verticalResult.Shift0 > 0 && verticalResult.Shift1 > 0)
            {
                message = string.Format("{0}",
                    Resource.ShiftResult7);
            }
            else if (verticalResult.Shift0 < 0 && verticalResult.Shift1 > 0)
            {
                message = string.Format("{0}",
                    Resource.ShiftResult5);
            }
            else if (verticalResult.Shift0 > 0 && verticalResult.Shift1 < 0)
            {
                message = string.Format("{0}",
                    Resource.ShiftResult6);
            }
            else if (verticalResult.Shift0 > 0 || verticalResult.Shift1 > 0)
            {
                message = string.Format("{0}",
                    Resource.ShiftResult3);
            }
            else if (verticalResult.Shift0 < 0 || verticalResult.Shift1 < 0)
            {
                message = string.Format("{0}",
                    Resource.ShiftResult2);
            }
            return message;
        }

        void OnSkiaCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            // Any exception from drawing is swallowed, which can leave the canvas cleared or
            // partly drawn.
            try
            {
                SKImageInfo info = args.Info;
                SKCanvas canvas = args.Surface.Canvas;

                // Clearing first keeps the previous frame from showing under the new drawing.
                canvas.Clear();

                if (_isHorizontal)
                {
                    // Draw engine
                    if (_hSideResult == null)
                    {
                        // Until a sample near 90° has been accepted, the horizontal canvas stays
                        // blank.
                        return;
                    }

                    _model2D.DrawEngineHorizontal(_hSideResult, canvas, info);
                }
                else
                {
                    // Draw engine
                    _model2D.DrawEngineVertical(_result.Vertical, canvas, info);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Hiding Done means this runs at most once per page, so the handler is attached only once.
        /// Samples are processed only after this switch.
        /// </summary>
        void Done_Tapped(object sender, EventArgs e)
        {
            Done.IsVisible = false;
            Done1.IsVisible = true;

            LabelMessage.IsVisible = false;
            GridVertical.IsVisible = false;
            StackHeader.IsVisible = true;
            GridHorizontal.IsVisible = true;
            _isHorizontal = true;

            BluetoothUtils.Adapter.NewData += Adapter_NewData;
        }

        /// <summary>
        /// Does nothing when the main page is not a MasterDetailPage.
        /// </summary>
        async void Done1_Tapped(object sender, EventArgs e)
        {
            (sender as Label).IsEnabled = false;
            if (Application.Current.MainPage is MasterDetailPage mainPage)
            {
                // Replaces the whole Detail with a new navigation stack rather than pushing onto
                // it, and hands on the same report.
                mainPage.Detail = new NavigationPage(new LiteMeasurementPage(_report));
                mainPage.IsPresented = false;
            }
            (sender as Label).IsEnabled = true;
        }

        void Adapter_NewData(object sender, BleDataEventArgs e)
        {
            // Samples that fail to parse are dropped before any UI work is queued.
            var sample = BluetoothUtils.ParseNewData(e, BluetoothUtils.SelectedDevice);
            if (sample == null)
            {
                return;
            }
            // BeginInvokeOnMainThread queues the element updates below on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Updated for every parsed sample, including out-of-range ones.
                DeviceAngle = string.Format("{0}: {1:0.0}°", Resource.Angle, sample.Angle);

                // A sample outside the tolerance hides the values and icons, shows the alert and
                // skips the calculation, so _hSideResult and the drawing keep the last accepted
                // result.
                if (_isHorizontal && !IsEqualD(sample.Angle, 90))
                {
                    FrameAlert.IsVisible = true;
                    HAngle.IsVisible = false;
                    HOffset.IsVisible = false;
                    HOffset0.IsVisible = false;
                    HOffset1.IsVisible = false;
                    ImgHOffset.IsVisible = false;
                    ImgHAngle.IsVisible = false;
                    return;
                }
                else
                {
                    FrameAlert.IsVisible = false;
                    HAngle.IsVisible = true;
                    HOffset.IsVisible = true;
                    HOffset0.IsVisible = true;
                    HOffset1.IsVisible = true;
                    ImgHOffset.IsVisible = true;
                    ImgHAngle.IsVisible = true;
                }

                // Recomputes for each accepted sample, refreshes the labels, then invalidates the
                // canvas so it repaints.
                _hSideResult = _solmedexCalculation.Calculate(sample);
                HorizontalRender();

                // call draw 
                SkiaCanvasView.InvalidateSurface();
            });
        }

        /// <summary>
        /// Open interval, so the bounds are excluded. With AngleDelta = 1: 89.5 gives true, 91.0
        /// gives false.
        /// </summary>
        private bool IsEqualD(double a, double b)
        {
            double delta = _solmedexCalculation.AngleDelta;
            return (a > (b - delta) && a < (b + delta));
        }
    }
}
