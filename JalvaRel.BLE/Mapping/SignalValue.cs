/*
 * Latest reading of one template signal on a device, with its time, validity, threshold state and
 * display text. Parsers create one per signal and then overwrite Value, Time and IsValid in place;
 * because those setters raise nothing, Invalidate must be called to refresh bound views.
 */
using System;
using System.ComponentModel;

namespace JalvaRel.BLE.Mapping
{
    public class SignalValue : INotifyPropertyChanged
    {
        public SignalValue()
        {
            // Starts at float.MinValue rather than 0.
            ValuePrevious = float.MinValue;
        }

        public bool IsValid { get; set; }

        public double Value { get; set; }

        public float ValuePrevious { get; set; }

        public DateTime Time { get; set; }

        public Signal SourceSignal { get; set; }

        /// <summary>
        /// Undefined until a state is assigned; the setter raises no change.
        /// </summary>
        ThresholdState _state = ThresholdState.Undefined;
        public ThresholdState State
        {
            get { return _state; }
            set
            {
                _state = value;
            }
        }

        public string UnitImage { get; set; }

        public override string ToString()
        {
            return string.Format("{0}: {1}", SourceSignal.Title, Value);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public string DisplayValue
        {
            get
            {
                // Rounded by SmartRound, then joined with the unit: 123.456 with Units "V" reads
                // "123 V".
                return string.Format("{0} {1}", Value.SmartRound(), SourceSignal.Units);
            }
        }

        object _tag = null;
        public object Tag
        {
            get { return _tag; }
            set
            {
                if (_tag == value) return;
                _tag = value;
                OnPropertyChanged("Tag");
            }
        }

        public int? ExternalID { get; set; }

        public void Invalidate()
        {
            OnPropertyChanged("DisplayValue");
            OnPropertyChanged("Value");
            OnPropertyChanged("State");
        }
    }
}
