using System.ComponentModel;

namespace SolmedexLibrary
{
    /// <summary>
    /// One set of readings taken at one rotation angle. SolmedexCalculation compares Angle, in degrees,
    /// with -90, 0 and 90.
    /// </summary>
    public class SolmedexSample : INotifyPropertyChanged
    {
        private double _distanceChannel0 = 0;
        private double _distanceChannel1 = 0;
        /// <summary>
        /// Used as the divisor inside arcsine, so it must be nonzero and at least as large as the
        /// difference between the channel readings.
        /// </summary>
        private double _distanceChannels = 0;
        /// <summary>
        /// Unlike the other properties, this setter raises no PropertyChanged.
        /// </summary>
        private double _distanceFromStartToChannel1 = 0;
        private double _angle = 0;
        private double _charge = 0;

        /// <summary>
        /// Расстояние от источника до первого канала.
        /// </summary>
        public double DistanceChannel0 { get => _distanceChannel0; set { _distanceChannel0 = value; OnPropertyChanged("DistanceChannel0"); } }
        /// <summary>
        /// Расстояние от источника до второго канала.
        /// </summary>
        public double DistanceChannel1 { get => _distanceChannel1; set { _distanceChannel1 = value; OnPropertyChanged("DistanceChannel1"); } }
        /// <summary>
        /// Угол поворота пластин на момент измерения.
        /// </summary>
        public double Angle { get => _angle; set { _angle = value; OnPropertyChanged("Angle"); } }
        /// <summary>
        /// Заряд.
        /// </summary>
        public double Charge { get => _charge; set { _charge = value; OnPropertyChanged("Charge"); } }
        /// <summary>
        /// Расстояние между каналами.
        /// </summary>
        public double DistanceChannels { get => _distanceChannels; set { _distanceChannels = value; OnPropertyChanged("DistanceChannels"); } }
        /// <summary>
        /// Расстояние от начала до второго канала.
        /// </summary>
        public double DistanceFromStartToChannel1 { get => _distanceFromStartToChannel1; set => _distanceFromStartToChannel1 = value; }

        /// <summary>
        /// Создаёт копию образца.
        /// </summary>
        /// <returns></returns>
        public SolmedexSample Clone()
        {
            // Copies all readings, so a sample held by the calculation does not change when the
            // caller reuses its object.
            return new SolmedexSample
            {
                Angle = Angle,
                DistanceChannel0 = DistanceChannel0,
                DistanceChannel1 = DistanceChannel1,
                DistanceChannels = DistanceChannels,
                DistanceFromStartToChannel1 = DistanceFromStartToChannel1,
                Charge = Charge
            };
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
