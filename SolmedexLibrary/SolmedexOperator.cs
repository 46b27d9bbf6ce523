/*
 * Holds an operator's company name, company icon and name as observable properties, with each
 * setter raising PropertyChanged under its own property name.
 */
using System.ComponentModel;

namespace SolmedexLibrary
{
    public class SolmedexOperator : INotifyPropertyChanged
    {
        private string _companyName;
        private string _companyIcon;
        private string _name;

        /// <summary>
        /// Наименование компании, в штате которой состоит оператор.
        /// </summary>
        public string CompanyName { get => _companyName; set { _companyName = value; OnPropertyChanged("CompanyName"); } }
        /// <summary>
        /// Иконка компании, в штате которой состоит оператор.
        /// </summary>
        public string CompanyIcon { get => _companyIcon; set { _companyIcon = value; OnPropertyChanged("CompanyIcon"); } }
        /// <summary>
        /// Имя оператора.
        /// </summary>
        public string Name { get => _name; set { _name = value; OnPropertyChanged("Name"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Builds the copy through the setters, so the new object raises its events before anyone
        /// can subscribe; the string references are copied as they are.
        /// </summary>
        public SolmedexOperator Clone()
        {
            return new SolmedexOperator
            {
                CompanyIcon = CompanyIcon,
                CompanyName = CompanyName,
                Name = Name
            };
        }
    }
}
