using System.ComponentModel;

namespace SolmedexLibrary
{
    /// <summary>
    /// Machine settings and tolerances; each change raises PropertyChanged with the property name.
    /// </summary>
    public class SolmedexInitialValues : INotifyPropertyChanged
    {
        private double _distance0 = 0;
        private double _distance1 = 0;
        private double _distance2 = 0;
        /// <summary>
        /// Limits used by the IsAngleOk and IsOffsetOk checks. The default of zero makes every
        /// check fail.
        /// </summary>
        private double _angularError = 0;
        private double _offsetError = 0;
        private string _idEngine;
        private string _imageUrl;

        /// <summary>
        /// Расстояние между первым и вторым каналом.
        /// </summary>
        public double Distance0 { get => _distance0; set { _distance0 = value; OnPropertyChanged("Distance0"); } }
        /// <summary>
        /// Расстояние между первым каналом и передней кромкой источника.
        /// </summary>
        public double Distance1 { get => _distance1; set { _distance1 = value; OnPropertyChanged("Distance1"); } }
        /// <summary>
        /// Расстояние между вторым каналом и задней кромкой приёмника.
        /// </summary>
        public double Distance2 { get => _distance2; set { _distance2 = value; OnPropertyChanged("Distance2"); } }
        /// <summary>
        /// Допустимая погрешность угла в градусах.
        /// </summary>
        public double AngularError { get => _angularError; set { _angularError = value; OnPropertyChanged("AngularError"); } }
        /// <summary>
        /// Допустимая погрешность позиции.
        /// </summary>
        public double OffsetError { get => _offsetError; set { _offsetError = value; OnPropertyChanged("OffsetError"); } }
        /// <summary>
        /// Идентификатор привода.
        /// </summary>
        public string IdEngine { get => _idEngine; set { _idEngine = value; OnPropertyChanged("IdEngine"); } }
        /// <summary>
        /// Картинка привода.
        /// </summary>
        public string ImageUrl { get => _imageUrl; set { _imageUrl = value; OnPropertyChanged("ImageUrl"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Создаёт копию объекта.
        /// </summary>
        /// <returns></returns>
        public SolmedexInitialValues Clone()
        {
            // Setting properties in the initializer raises PropertyChanged on the new object,
            // which has no subscribers yet.
            return new SolmedexInitialValues
            {
                AngularError = AngularError,
                Distance0 = Distance0,
                Distance1 = Distance1,
                Distance2 = Distance2,
                IdEngine = IdEngine,
                ImageUrl = ImageUrl,
                OffsetError = OffsetError
            };
        }
    }
}
