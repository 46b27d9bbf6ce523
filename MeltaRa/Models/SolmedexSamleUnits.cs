/*
 * Wraps a SolmedexSample for data binding and exposes its readings as display strings with units.
 * Replacing the sample through Sample raises PropertyChanged for each public property, so bound
 * views refresh.
 */
using SolmedexLibrary;
using System.ComponentModel;
using System.Reflection;

namespace MeltaRa.Models
{
	public class SolmedexSamleUnits : INotifyPropertyChanged
	{
		private SolmedexSample _sample;

		public SolmedexSamleUnits()
		{
			_sample = new SolmedexSample();
		}

		/// <summary>
		/// The sample is stored as given, so a null sample makes the string properties throw when
		/// they are read.
		/// </summary>
		public SolmedexSamleUnits(SolmedexSample sample)
		{
			_sample = sample;
		}

		public SolmedexSample Sample
		{
			get
			{
				return _sample;
			}

			set
			{
				SetSample(value);
			}
		}

		public string ChargePercent
		{
			get => $"{_sample.Charge} %";
		}

		public string AngleDegrees
		{
			get => $"{_sample.Angle:0.0} °";
		}

		public string Channel0mkm
		{
			get => $"{_sample.DistanceChannel0} {Resource.mkm}";
		}

		public string Channel1mkm
		{
			get => $"{_sample.DistanceChannel1} {Resource.mkm}";
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

        /// <summary>
        /// Notifies by reflecting over the public properties of SolmedexSamleUnits itself, so new
        /// properties there are covered automatically. Properties declared only in a subclass are
        /// not covered.
        /// </summary>
        protected virtual void SetSample(SolmedexSample sample)
        {
            _sample = sample;
            var type = typeof(SolmedexSamleUnits);
            foreach (var item in type.GetProperties())
            {
                OnPropertyChanged(item.Name);
            }
        }
    }


}
