/*
 * Keeps a double bindable value and an Entry in step: each value change saves the value as the
 * fallback and writes it formatted into the Entry, and finishing or leaving the Entry parses its
 * text back into the value.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MeltaRa.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DoubleView : ContentView
	{
		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(double), typeof(DoubleView),
		 0.0d, BindingMode.TwoWay, propertyChanged: TextPropertyChangingDelegate);

		/// <summary>
		/// Applied only when the value changes, so 3.14159 is shown as 3.14.
		/// </summary>
		public string ValueFormat = "{0:0.00}";

		public DoubleView()
		{
			InitializeComponent();

			PropertyChanged += DoubleView_PropertyChanged;
		}

		void DoubleView_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsEnabled")
				entry.IsEnabled = IsEnabled;
		}

		void Entry_Completed(object sender, EventArgs e)
		{
			// Parsing uses the current culture, and text that does not parse is replaced by the
			// last value set.
			if (double.TryParse(entry.Text, out double val))
				Text = val;
			else
				entry.Text = string.Format(ValueFormat, Previous);
		}
		public double Text
		{
			get { return (double)GetValue(TextProperty); }
			set { SetValue(TextProperty, value); }
		}

		public double Previous { get; set; }

		static private void TextPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue)
		{
			var control = bindable as DoubleView;

			if (control != null && newValue is double val)
			{
				control.Previous = val;
				control.entry.Text = string.Format(control.ValueFormat, val);
			}
		}
	}
}
