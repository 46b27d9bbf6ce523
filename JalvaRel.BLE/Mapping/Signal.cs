/*
 * Template definition of one signal: its address in a decoded set, display settings, unit code,
 * data type, scaling factors and alarm thresholds. Title, Display and IsVisible raise
 * PropertyChanged for editing views, while the other settings are plain properties. Clone makes a
 * separate copy that holds cloned thresholds, and Warning and Alarm are read from the threshold
 * list rather than stored.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace JalvaRel.BLE.Mapping
{
    public class Signal : INotifyPropertyChanged
    {
        private string _title;
        private bool _display = false;

        public ushort Address { get; set; }

        public string Title
        {
            get { return _title; }
            set
            {
                // Raises on every assignment, unlike Display, which skips unchanged values.
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public bool Display
        {
            get { return _display; }
            set
            {
                if (_display == value) return;
                _display = value;
                OnPropertyChanged("Display");
            }
        }

        public int Virtual { get; set; }

        public string Units { get; set; }
        public const string UNIT_TEM = "tem";
        public const string UNIT_HUM = "hum";
        public const string UNIT_VBR = "vbr";
        public const string UNIT_PD = "pd";
        public const string UNIT_ALM = "alm";
        public const string UNIT_BAT = "bat";
        public const string UNIT_SIN = "sin";
        public const string UNIT_AMP = "amp";

        public string UnitImage { get; set; }

        private SignalDataType _dataType = SignalDataType.UInt16;
        public SignalDataType DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }

        private bool _isVisible = true;
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Starts at 1, while B starts at 0.
        /// </summary>
        private float _a = 1f;
        public float A
        {
            get { return _a; }
            set { _a = value; }
        }

        public float B { get; set; }

        private List<Threshold> _thresholds = new List<Threshold>();

        public List<Threshold> Thresholds
        {
            get { return _thresholds; }
            set { _thresholds = value; }
        }

        public Signal Clone()
        {
            // The initializer runs the Title and Display setters, but the new instance has no
            // subscribers yet, so no handler is called.
            var res = new Signal
            {
                Display = this.Display,
                IsVisible = this.IsVisible,
                A = this.A,
                B = this.B,
                Address = this.Address,
                DataType = this.DataType,
                Title = this.Title,
                UnitImage = this.UnitImage,
                Units = this.Units,
                Virtual = this.Virtual
            };

            // The copy gets its own list, filled with Threshold.Clone results.
            foreach (var item in _thresholds)
            {
                res.Thresholds.Add(item.Clone());
            }

            return res;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// XmlIgnore keeps this derived value out of XML serialization; it returns the first
        /// Warning threshold, or null when there is none.
        /// </summary>
        [XmlIgnore]
        public Threshold Warning
        {
            get
            {
                return _thresholds.FirstOrDefault(t => t.State == ThresholdState.Warning);
            }
        }

        [XmlIgnore]
        public Threshold Alarm
        {
            get
            {
                return _thresholds.FirstOrDefault(t => t.State == ThresholdState.Alarm);
            }
        }

        /// <summary>
        /// Ensures a threshold exists for each of ThresholdState values 1 and 2, adding a disabled
        /// one with value 0 where one is missing; existing thresholds are left as they are, so
        /// repeated calls add nothing.
        /// </summary>
        public void AddThresholds()
        {
            for (int i = 1; i <= 2; i++)
            {
                var state = (ThresholdState)i;
                var tr = _thresholds.FirstOrDefault(t => t.State == state);

                if (tr == null)
                    _thresholds.Add(new Threshold()
                    {
                        IsEnabled = false,
                        State = state,
                        Value = 0
                    });
            }
        }
    }
}
