/*
 * Signal template for one device type. TemplateKey is matched against advertised names, Name is
 * shown to users and is what saved devices reference, SaveMode decides whether readings are
 * stored, and Items lists the signal definitions. Name and TemplateKey raise change notifications.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace JalvaRel.BLE.Mapping
{
    public class SignalGroup : INotifyPropertyChanged
    {
        private List<Signal> _items = new List<Signal>();
        private string _templateKey;
        private string _name;

        /// <summary>
        /// BleService stores readings for any mode other than Ignore.
        /// </summary>
        public SignalSaveMode SaveMode { get; set; } = SignalSaveMode.Default;

        public List<Signal> Items
        {
            get { return _items; }
            set { _items = value; }
        }

        public string TemplateKey
        {
            get { return _templateKey; }
            set
            {
                _templateKey = value;
                OnPropertyChanged("TemplateKey");
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public SignalGroup Clone()
        {
            // The copy gets cloned signals but keeps SaveMode at its initial Default, because only
            // the key and the name are copied.
            var res = new SignalGroup
            {
                TemplateKey = this.TemplateKey,
                Name = this.Name
            };

            foreach (var item in _items)
            {
                res.Items.Add(item.Clone());
            }

            return res;
        }
    }
}
