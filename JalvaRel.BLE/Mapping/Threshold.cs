/*
 * Holds one limit of a signal: the value that must be exceeded, the state this raises and whether
 * the limit applies. Only IsEnabled raises PropertyChanged, and only when its value actually
 * changes; State and Value change without notice. A new threshold is enabled, with state
 * Undefined.
 */
using System.ComponentModel;

namespace JalvaRel.BLE.Mapping
{
    public class Threshold : INotifyPropertyChanged
    {
        private ThresholdState _state = ThresholdState.Undefined;
        private bool _isEnabled = true;

        public ThresholdState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        public double Value { get; set; }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled == value)
                    return;
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The clone copies all three settings but none of the PropertyChanged subscribers.
        /// </summary>
        public Threshold Clone()
        {
            return new Threshold()
            {
                IsEnabled = IsEnabled,
                State = State,
                Value = Value
            };
        }
    }
}
