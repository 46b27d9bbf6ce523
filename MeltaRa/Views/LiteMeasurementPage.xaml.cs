/*
 * Turns Bluetooth angle and distance samples into a guided capture sequence, then computes the
 * result and saves a report. Each parsed sample becomes _solmedexSampleData. The add button is enabled
 * only while that sample matches the target angle _angleStep. Accepted samples go into
 * _solmedexCalculation until it reports complete, and then the bottom controls switch to repeat,
 * complete and alignment actions. OnAppearing subscribes to the adapter and starts a one-second
 * timer, and OnDisappearing undoes both. The timer's _isTimerElapsed and _tick flags tell the
 * paint handler whether to draw the live model or the blinking target marker.
 */
using SolmedexLibrary;
using CallaRen;
using MeltaRa.Models;
using JalvaRel.BLE;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MeltaRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiteMeasurementPage : ContentPage
    {
        String _deviceAngle = string.Empty;
        Timer _timer;
        SolmedexCalculation _solmedexCalculation;
        SolmedexSample _solmedexSampleData;
        SolmedexReport _report;

        /// <summary>
        /// Target angle for the next capture. It starts at -90 and gains 90 per accepted sample,
        /// giving -90, 0, 90 and so on until the calculation reports complete.
        /// </summary>
        double _angleStep = -90;
        /// <summary>
        /// Tolerance around _angleStep. Both constructors replace it with the calculation's
        /// AngleDelta.
        /// </summary>
        double _angleDelta = 3;

        /// <summary>
        /// Set by each timer tick so the next paint draws the blinking marker instead of the model.
        /// The paint handler clears it in its finally block.
        /// </summary>
        bool _isTimerElapsed;
        /// <summary>
        /// Flips once per second and gives the on/off phase of the blink.
        /// </summary>
        bool _tick;

        public LiteMeasurementPage()
        {
            InitializeComponent();

            _solmedexCalculation = new SolmedexCalculation(StaticSettings.InitialValues, 3);
            _angleDelta = _solmedexCalculation.AngleDelta;

            _report = new SolmedexReport()
            {
                Date = DateTime.Now,
            };
            _report.InitialValues = StaticSettings.InitialValues.Clone();
            _report.Operator = StaticSettings.Operator.Clone();
            _report.SelectedDevice = BluetoothUtils.SelectedDevice.Clone();
            // Report file name built from the creation time, from year down to seconds.
            _report.FileName = _report.Date.ToString("yyyyMMdd_HHmmss");
        }

        /// <summary>
        /// Resumes an existing report by restoring its selected device and building the calculation
        /// from the report's own initial values. _angleStep keeps its initial -90.
        /// </summary>
        public LiteMeasurementPage(SolmedexReport report)
        {
            InitializeComponent();

            BluetoothUtils.SelectedDevice = report.SelectedDevice.Clone();

            _solmedexCalculation = new SolmedexCalculation(report.InitialValues, 3);
            _angleDelta = _solmedexCalculation.AngleDelta;

            _report = report;
        }

        /// <summary>
        /// The toolbar item binds to this through x:Reference, so raising PropertyChanged refreshes
        /// the angle text shown there.
        /// </summary>
        public String DeviceAngle
        {
            get { return _deviceAngle; }
            set
            {
                _deviceAngle = value;
                OnPropertyChanged("DeviceAngle");
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                SkiaCanvasView.InvalidateSurface();

                // The adapter is restarted before subscribing. OnDisappearing removes the same
                // handler, so each visible period has exactly one subscription.
                BluetoothUtils.Adapter.Restart();
                BluetoothUtils.Adapter.NewData += Adapter_NewData;

                StartTimer();
            }
            catch (Exception ex)
            {
                DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
            }
        }

        private void StartTimer()
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
            // TimerElapsed marshals its work to the main thread.
            _timer = new Timer(1000)
            {
                AutoReset = true,
                Enabled = true
            };
            _timer.Elapsed += TimerElapsed;
            _timer.Start();
        }

        private void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Elapsed -= TimerElapsed;
                _timer.Stop();
                _timer.Dispose();
            }
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            // The flags and the canvas are also used by the paint handler on the main thread, so
            // they are changed there too.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    _isTimerElapsed = true;
                    _tick = !_tick;
                    SkiaCanvasView?.InvalidateSurface();
                }
                catch (Exception ex)
                {
                    DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
                }
            });
        }

        protected override void OnDisappearing()
        {
            try
            {
                BluetoothUtils.Adapter.NewData -= Adapter_NewData;
                StopTimer();
                base.OnDisappearing();
            }
            catch (Exception ex)
            {
                DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
            }
        }

        private void Adapter_NewData(object sender, BleDataEventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    SolmedexSample sampleData = BluetoothUtils.ParseNewData(e, BluetoothUtils.SelectedDevice);
                    // Data that does not parse into a sample is dropped, and the previous sample
                    // stays current.
                    if (sampleData == null)
                        return;

                    this._solmedexSampleData = sampleData;

                    // Once the calculation is complete the result screen is not redrawn on every
                    // new sample.
                    if (!_solmedexCalculation.IsComplete)
                        SkiaCanvasView.InvalidateSurface();

                    UpdateLabelAddValue();

                    DeviceAngle = $"{Resource.Angle}: {sampleData.Angle:0.0}°";
                });
            }
            catch (Exception ex)
            {
                DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
            }
        }

        void OnSkiaCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs args)
        {
            try
            {
                SKImageInfo info = args.Info;
                SKCanvas canvas = args.Surface.Canvas;

                // Once complete, Calculate is called on every repaint to draw the result.
                if (_solmedexCalculation.IsComplete)
                {
                    SolmedexModelResult.DrawResult(canvas, info, _solmedexCalculation.Calculate(), "°", "default");
                    return;
                }
                else
                {
                    // A timer-driven repaint draws only the blinking marker at the target angle.
                    // Any other repaint, such as one caused by a sample or a tap, draws the model
                    // at the current sample angle.
                    if (!_isTimerElapsed)
                    {
                        if (_solmedexSampleData == null)
                            return;

                        // The open range excludes the ends, so an angle of 120 or 130 draws no
                        // model.
                        if (_solmedexSampleData.Angle > -120 && _solmedexSampleData.Angle < 120)
                            SolmedexModelFace.DrawModel(canvas, info, _solmedexCalculation, _solmedexSampleData.Angle, _tick);
                    }

                    if (_isTimerElapsed)
                    {
                        SolmedexModelFace.BlinkTriangle(canvas, info, _angleStep, _tick);
                    }
                }
            }
            catch (Exception ex)
            {
                DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
            }
            finally
            {
                _isTimerElapsed = false;
            }
        }

        /// <summary>
        /// Uses an open interval: with a delta of 3 and a target of 0, the value 2.9 matches but
        /// 3.0 does not.
        /// </summary>
        bool IsEqualD(double a, double b) { return a > (b - _angleDelta) && a < (b + _angleDelta); }

        void UpdateLabelAddValue()
        {
            if (_solmedexCalculation.IsComplete)
                return;

            // Both distance channels must be non-zero and the angle must be near the target. For
            // example, with a target of -90 and a delta of 3, an angle of -88.5 enables the button
            // and -93 does not.
            if (_solmedexSampleData.DistanceChannel0 != 0 && _solmedexSampleData.DistanceChannel1 != 0 && IsEqualD(_solmedexSampleData.Angle, _angleStep))
            {
                LabelAddValue.BackgroundColor = Color.FromHex("#03A9F4");
                LabelAddValue.IsEnabled = true;
            }
            else
            {
                LabelAddValue.BackgroundColor = Color.Gray;
                LabelAddValue.IsEnabled = false;
            }
        }

        void LabelAddValue_Tapped(object sender, EventArgs e)
        {
            // The target advances only when Add accepts the sample. The button's enabled state is
            // next re-evaluated by the following sample against the new target.
            if (_solmedexCalculation.Add(_solmedexSampleData))
            {
                _angleStep += 90;

                if (_solmedexCalculation.IsComplete)
                {
                    // On completion the single add button is swapped for the row of three actions.
                    LabelAddValue.IsVisible = false;
                    StackOfLables.IsVisible = true;
                }

                SkiaCanvasView.InvalidateSurface();
            }
        }

        void Repeat_Tapped(object sender, EventArgs e)
        {
            try
            {
                RepeatMasurements();
            }
            catch (Exception ex)
            {
                DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
                (sender as Label).IsEnabled = true;
            }
        }

        /// <summary>
        /// Starts a new calculation from the report's initial values and resets the target to -90.
        /// The canvas is redrawn when the next sample arrives, because IsComplete is false again.
        /// </summary>
        void RepeatMasurements()
        {
            StackOfLables.IsVisible = false;
            LabelAddValue.IsVisible = true;

            _solmedexCalculation = new SolmedexCalculation(_report.InitialValues, 3);
            _angleStep = -90;
        }

        /// <summary>
        /// The label is disabled while saving and navigating so repeated taps do nothing.
        /// StartResult is written and saved only if it is still empty, so a resumed report keeps
        /// its first result.
        /// </summary>
        async void LabelNextStep_Tapped(object sender, EventArgs e)
        {
            try
            {
                (sender as Label).IsEnabled = false;

                if (_report.StartResult == null)
                {
                    _report.StartResult = _solmedexCalculation.Calculate();
                    FileExplorer.SavePublicReport($"{_report.FileName}.{FileExplorerHelper.ReportFileExtension}", _report);
                }

                if (Application.Current.MainPage is MasterDetailPage mp)
                {
                    // Navigation happens only when the main page is a MasterDetailPage. The same
                    // calculation and report are handed to the alignment page.
                    mp.Detail = new NavigationPage(new AlignmentPage(_solmedexCalculation, _report));
                    mp.IsPresented = false;
                }
                (sender as Label).IsEnabled = true;
            }
            catch (Exception ex)
            {
                await DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
                (sender as Label).IsEnabled = true;
            }
        }

        async void LabelComplete_Tapped(object sender, EventArgs e)
        {
            try
            {
                (sender as Label).IsEnabled = false;

                // A fresh report receives StartResult. A report that already has one, such as one
                // coming back from alignment, receives FinalResult. The report is saved in either
                // case before the report page is shown.
                if (_report.StartResult == null)
                    _report.StartResult = _solmedexCalculation.Calculate();
                else
                    _report.FinalResult = _solmedexCalculation.Calculate();

                FileExplorer.SavePublicReport($"{_report.FileName}.{FileExplorerHelper.ReportFileExtension}", _report);

                if (Application.Current.MainPage is MasterDetailPage mp)
                {
                    mp.Detail = new NavigationPage(new ReportWebPage(_report));
                    mp.IsPresented = false;
                }
                (sender as Label).IsEnabled = true;
            }
            catch (Exception ex)
            {
                await DisplayAlert(Resource.Exception, ex.Message, Resource.Cancel);
                (sender as Label).IsEnabled = true;
            }
        }
    }
}
