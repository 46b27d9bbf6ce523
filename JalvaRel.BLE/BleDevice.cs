/*
 * Bindable view model for one BLE sensor, keyed by its address and optionally bound to a signal
 * template. BleService creates and updates these objects as advertisements arrive, setting Rssi,
 * Updated and either decoded Values or a raw SignalSet. Setters with change checks raise
 * PropertyChanged for UI binding, while plain auto-properties such as Name, Address, Rssi and
 * Updated notify nothing, so Invalidate must refresh what depends on them. Texts such as
 * DisplayName, DisplayDesc, UpdatedString and Description are rebuilt from those fields on each
 * read.
 */
using JalvaRel.BLE.Mapping;
using PDUnit.Communication;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace JalvaRel.BLE
{
    public class BleDevice : INotifyPropertyChanged, IDevice
    {
        public static string SENSOR_UNDEFINED = "N/A";

        /// <summary>
        /// Decoded readings, one per template signal; parsers add an entry on the first reading and
        /// update it in place afterwards, and the list itself is never replaced.
        /// </summary>
        private readonly List<SignalValue> _values = new List<SignalValue>();

        public BleAddress Address { get; set; }

        public SignalGroup Template { get; set; }

        public string Name { get; set; }

        public List<SignalValue> Values
        {
            get { return _values; }
        }

        /// <summary>
        /// With Modbus 3 this reads "&lt;address&gt; (Modbus: 3)"; the Modbus setter also raises
        /// DisplayName because this text depends on it.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (Modbus.HasValue)
                    return string.Format("{0} (Modbus: {1})", Address.Address, Modbus);
                else
                    return Address.Address;
            }
        }

        private string _displayText = null;
        private string _comment;
        public string Comment
        {
            get => _comment;
            set
            {
                // Raises PropertyChanged on every assignment, even when the text is unchanged.
                _comment = value;
                OnPropertyChanged();
            }
        }

        public string DisplayDesc
        {
            get
            {
                // Name "Pump" with template "Tank" gives "Pump (Tank)"; with neither set the text
                // is SENSOR_UNDEFINED.
                if (!string.IsNullOrEmpty(Name))
                {
                    if (Template != null)
                        return string.Format("{0} ({1})", Name, Template.Name);
                    else
                        return Name;
                }
                else if (Template != null)
                    return Template.Name;
                else
                    return SENSOR_UNDEFINED;
            }
        }

        public string DisplayText
        {
            get { return _displayText; }
            set
            {
                if (_displayText == value) return;
                _displayText = value;
                OnPropertyChanged();

                // DisplayVisible follows DisplayText and is true for any non-empty text, so
                // callers never set it themselves.
                DisplayVisible = !string.IsNullOrEmpty(_displayText);
            }
        }

        bool _displayVisible = false;
        public bool DisplayVisible
        {
            get { return _displayVisible; }
            private set
            {
                if (_displayVisible == value) return;
                _displayVisible = value;
                OnPropertyChanged();
            }
        }

        bool _addressResolved = false;
        public bool AddressResolved
        {
            get => _addressResolved;
            set
            {
                if (value == _addressResolved) return;
                _addressResolved = value;
                OnPropertyChanged();
                // AddressNotResolved is derived, so its change is raised here alongside
                // AddressResolved.
                OnPropertyChanged("AddressNotResolved");
            }
        }

        public bool AddressNotResolved
        {
            get => !AddressResolved;
        }

        byte? _modbus = null;
        public byte? Modbus
        {
            get => _modbus;
            set
            {
                if (_modbus == value) return;
                _modbus = value;
                OnPropertyChanged();
                OnPropertyChanged("DisplayName");
            }
        }

        public bool IsVisible { get; set; }

        public BleSignalSet SignalSet { get; set; }

        public DateTime Updated { get; set; }

        public string UpdatedString
        {
            get
            {
                // Updated and Rssi raise no notifications; bindings to this text refresh only
                // through Invalidate.
                return Updated.ToString() + " (RSSI=" + Rssi + " dBm)";
            }
        }

        double _opacity = 1;
        public double Opacity
        {
            get { return _opacity; }
            set
            {
                if (_opacity == value) return;
                _opacity = value;

                OnPropertyChanged();
            }
        }

        public void SetOpacity(DateTime time)
        {
            // More than 10 seconds since Updated dims the device: 11 seconds gives 0.6, while
            // exactly 10 seconds keeps 1.0.
            if ((time - Updated).TotalSeconds > 10)
                Opacity = 0.6;
            else
                Opacity = 1.0d;
        }

        public void UpdateValues()
        {
            // Decodes a SignalSet kept while the device had no template; unless both are set,
            // nothing happens.
            if (SignalSet != null && Template != null)
            {
                SignalValueProcessor.SetValues(this, SignalSet, Updated);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        object _tag = null;
        public object Tag
        {
            get { return _tag; }
            set
            {
                // For object, == compares references, so only assigning a different instance
                // raises a change.
                if (_tag == value) return;
                _tag = value;
                OnPropertyChanged();
            }
        }

        public int Rssi { get; set; }

        /// <summary>
        /// Null when there is no template.
        /// </summary>
        public string Type => Template?.TemplateKey;

        public string Title => Template.Name;

        public string Description => Address.ToString(":") + " (RSSI=" + Rssi + " dBm)";

        public string UniqueId { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// Raises changes for properties fed by plain auto-properties (Name, Rssi, Updated,
        /// Address, Version, UniqueId), which notify nothing themselves; call this after changing
        /// them.
        /// </summary>
        public void Invalidate()
        {
            OnPropertyChanged(nameof(Name));
            OnPropertyChanged(nameof(DisplayDesc));
            OnPropertyChanged(nameof(DisplayName));
            OnPropertyChanged(nameof(UpdatedString));
            OnPropertyChanged(nameof(Title));
            OnPropertyChanged(nameof(Description));
            OnPropertyChanged(nameof(Version));
            OnPropertyChanged(nameof(UniqueId));
        }

        public override string ToString()
        {
            return DisplayDesc;
        }
    }
}
