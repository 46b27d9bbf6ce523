using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SolmedexLibrary
{
    /// <summary>
    /// Report data serialized to XML; the date is stored internally as a tick count.
    /// </summary>
    public class SolmedexReport : INotifyPropertyChanged
    {
        private SolmedexResult _startResult;
        private SolmedexResult _finalResult;
        private SolmedexOperator _operator;
        /// <summary>
        /// Date and DateLong both read and write this tick count, so each setter raises
        /// notifications for both properties.
        /// </summary>
        private long _date;
        private string _comment;
        private SolmedexInitialValues _initialValues;
        private SolmedexBluetoothAddress _selectedDevice;
        private string _fileName;

        /// <summary>
        /// Смещения и углы поворота до сдвига пластин для центрирования.
        /// </summary>
        public SolmedexResult StartResult { get => _startResult; set { _startResult = value; OnPropertyChanged("StartResult"); } }
        /// <summary>
        /// Смещения и углы поворота после сдвига пластин для центрирования.
        /// </summary>
        public SolmedexResult FinalResult { get => _finalResult; set { _finalResult = value; OnPropertyChanged("FinalResult"); } }
        /// <summary>
        /// Оператор, проводивший центрирование.
        /// </summary>
        public SolmedexOperator Operator { get => _operator; set { _operator = value; OnPropertyChanged("Operator"); } }
        /// <summary>
        /// Дата проведения центрирования.
        /// </summary>
        public DateTime Date { get { return new DateTime(DateLong); } set { _date = value.Ticks; OnPropertyChanged("Date"); OnPropertyChanged("DateLong"); } }
        /// <summary>
        /// Дата проведения центрирования в виде, подходящем для сериализации.
        /// </summary>
        [XmlIgnore]
        public long DateLong { get => _date; set { _date = value; OnPropertyChanged("DateLong"); OnPropertyChanged("Date"); } }
        /// <summary>
        /// Комментарии.
        /// </summary>
        public string Comment { get => _comment; set { _comment = value; OnPropertyChanged("Comment"); } }
        /// <summary>
        /// Начальные значения.
        /// </summary>
        public SolmedexInitialValues InitialValues { get => _initialValues; set { _initialValues = value; OnPropertyChanged("InitialValues"); } }
        /// <summary>
        /// Адрес Bluetooth-конвертера.
        /// </summary>
        public SolmedexBluetoothAddress SelectedDevice { get => _selectedDevice; set { _selectedDevice = value; OnPropertyChanged("SelectedDevice"); } }
        /// <summary>
        /// Имя файла.
        /// </summary>
        public string FileName { get => _fileName; set { _fileName = value; OnPropertyChanged("FileName"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
