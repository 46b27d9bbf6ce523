/*
 * Holds app-wide state shared across pages: the initial values, the operator and the start result.
 * Each one is stored as an XML string in Application.Current.Properties under its own key.
 */
using SolmedexLibrary;
using System;
using Xamarin.Forms;

namespace MeltaRa.Models
{
    public static class StaticSettings
    {
        private static SolmedexInitialValues _initialValues;
        private static SolmedexOperator _operator;
        private static SolmedexResult _startResult;

        /// <summary>
        /// The initial values and the operator start as new objects, but StartResult stays null
        /// until it is set.
        /// </summary>
        static StaticSettings()
        {
            _initialValues = new SolmedexInitialValues();
            _operator = new SolmedexOperator();
        }

        public static SolmedexInitialValues InitialValues
        {
            get => _initialValues;
            set => _initialValues = value;
        }

        public static SolmedexOperator Operator
        {
            get => _operator;
            set => _operator = value;
        }

        public static SolmedexResult StartResult
        {
            get => _startResult;
            set => _startResult = value;
        }

        /// <summary>
        /// Because this method is async void, callers cannot await the write to storage or observe
        /// its errors. The Properties entry is set before the first await, so it is in place when
        /// the call returns.
        /// </summary>
        public static async void SaveInitialValues()
        {
            Application.Current.Properties["InitialValues"] = SerializeHelper.SerializeToString(InitialValues);

            await Application.Current.SavePropertiesAsync();
        }

        public static async void SaveOperator()
        {
            Application.Current.Properties["Operator"] = SerializeHelper.SerializeToString(Operator);
            await Application.Current.SavePropertiesAsync();
        }

        public static async void SaveStartResult()
        {
            Application.Current.Properties["StartResult"] = SerializeHelper.SerializeToString(StartResult);
            await Application.Current.SavePropertiesAsync();
        }
    }
}
