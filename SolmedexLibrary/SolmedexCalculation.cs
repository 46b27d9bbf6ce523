/*
 * Turns three readings taken at -90°, 0° and 90° into horizontal and vertical angles and offsets
 * for a SolmedexInitialValues model. Add stores one cloned sample per angle, and IsComplete turns
 * true once the model and all three samples exist. Calculate then derives a SolmedexResult and
 * caches it. It also stores an angle error and two offsets in fields, which
 * Calculate(SolmedexSample) reuses to assess any later single sample, so that overload needs a
 * full calculation first.
 */
using System;
using System.ComponentModel;

namespace SolmedexLibrary
{
    public class SolmedexCalculation : INotifyPropertyChanged
    {
        private SolmedexSample _sample9;
        private SolmedexSample _sample12;
        private SolmedexSample _sample3;
        private SolmedexInitialValues _model;

        public bool IsComplete
        {
            get
            {
                return _model != null && _sample9 != null && _sample12 != null && _sample3 != null;
            }
        }

        public SolmedexInitialValues Model { get => _model; }
        public SolmedexSample Sample9 { get => _sample9; }
        public SolmedexSample Sample12 { get => _sample12; }
        public SolmedexSample Sample3 { get => _sample3; }
        public double AngleDelta { get => _angleDelta; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Cached full result shared by Calculate and CalculateOld; once either fills it, both
        /// return copies of it and neither recomputes.
        /// </summary>
        SolmedexResult _result = null;
        /// <summary>
        /// Set by Calculate or CalculateOld; while both offsets stay zero,
        /// Calculate(SolmedexSample) returns null.
        /// </summary>
        private double _deviceOffset = 0;
        private double _plateOffset = 0;
        /// <summary>
        /// Mean arcsine tilt of the 90° and -90° samples, in radians, set by Calculate and
        /// subtracted from every later single-sample angle; CalculateOld leaves it unchanged.
        /// </summary>
        private double _angleError = 0;
        private double _angleDelta = 3;

        /// <summary>
        /// Создаёт курсор с указанной моделью и присваивает ему заданную точность измерения угла.
        /// </summary>
        /// <param name="model">Модель курсора.</param>
        /// <param name="angleDelta">Точность измерения угла.</param>
        public SolmedexCalculation(SolmedexInitialValues model, double angleDelta = 3)
        {
            _model = model;
            _angleDelta = angleDelta;
        }

        /// <summary>
        /// Добавляет образец, если тот получен при угле 0°, -90° или 90° и если для этого угла образец ещё не был добавлен.
        /// </summary>
        /// <param name="sample">Новый образец.</param>
        /// <returns></returns>
        public bool Add(SolmedexSample sample)
        {
            if (sample == null)
                return false;

            var r = false;

            // Each branch also requires its slot to be empty, so a second reading near -90° is
            // dropped and Add returns false; with the default delta of 3 the three windows cannot
            // overlap.
            if (IsEqualD(sample.Angle, -90) && (_sample9 == null))
            {
                _sample9 = sample.Clone();
                r = true;
            }
            else if (IsEqualD(sample.Angle, 0) && (_sample12 == null))
            {
                _sample12 = sample.Clone();
                r = true;
            }
            else if (IsEqualD(sample.Angle, 90) && (_sample3 == null))
            {
                _sample3 = sample.Clone();
                r = true;
            }

            // Raised on every non-null call, even when the sample was dropped and IsComplete did
            // not change.
            OnPropertyChanged("IsComplete");
            return r;
        }

        /// <summary>
        /// Сравнивает два значения угла - измерения и заданного. Результат истина, если их фактически можно считать равными.
        /// </summary>
        /// <param name="a">Угол измерения.</param>
        /// <param name="b">Базовый угол.</param>
        /// <returns></returns>
        private bool IsEqualD(double a, double b)
        {
            var d = _angleDelta;
            // Open interval: with delta 3 and base 90, an angle of 87 or 93 fails while 87.5
            // passes.
            return (a > b - d) && (a < b + d);
        }

        /// <summary>
        /// Рассчитывает на основе имеющихся образцов смещения и углы поворота пластин в горизонтальной и вертикальной плоскостях.
        /// </summary>
        /// <returns></returns>
        public SolmedexResult Calculate()
        {
            if (!IsComplete)
                return null;

            // Returns a copy so callers cannot alter the cache; the samples behind it cannot
            // change either, since Add never replaces a filled slot.
            if (_result != null)
                return _result.Clone();

            // L1 and L2 are shifted by the 90° sample's DistanceFromStartToChannel1, and d comes
            // from the 90° sample alone; the other samples' values for these are ignored.
            double L0 = _model.Distance0;
            double L1 = _model.Distance1 + _sample3.DistanceFromStartToChannel1;
            double L2 = _model.Distance2 - _sample3.DistanceFromStartToChannel1;

            double x11 = _sample3.DistanceChannel0;
            double x12 = _sample3.DistanceChannel1;
            double x21 = _sample9.DistanceChannel0;
            double x22 = _sample9.DistanceChannel1;
            double x31 = _sample12.DistanceChannel0;
            double x32 = _sample12.DistanceChannel1;
            double d = _sample3.DistanceChannels;

            // Math.Asin yields NaN when a channel difference exceeds d in size, and that NaN flows
            // into every output, leaving the IsOk flags false because comparisons with NaN are
            // false.
            double a2 = Math.Asin((x12 - x11) / d);
            double a1 = Math.Asin((x22 - x21) / d);
            // Averaging the two side tilts isolates their common part: for a2 = 0.03 and a1 = 0.01
            // the error is 0.02, so al below is 0.01 rad, half their difference.
            _angleError = (a2 + a1) / 2;

            double al = a2 - _angleError;
            double k = Math.Sin(al);

            double ap = Math.Asin((x32 - x31) / d) - _angleError;
            double l = Math.Sin(ap);

            double c1 = (x11 - x21) / 2 - k * (L2 - d);
            double c2 = (x12 - x22) / 2 - k * L2;
            double c = (c1 + c2) / 2;

            // Both offsets are kept in fields for Calculate(SolmedexSample); _plateOffset uses c,
            // so it must come after c is computed.
            _deviceOffset = 4 * d;
            _plateOffset = _deviceOffset * Math.Cos(al) + L2 * k - (x12 - c);

            double h = x32 - (_deviceOffset * Math.Cos(ap) + L2 * l - _plateOffset);

            var r = new SolmedexResult();

            // Angles are converted to degrees before the strict comparison with AngularError;
            // Shift1 differs from Shift0 only by adding L0 to the lever length.
            r.Horizontal.Angle = al * 180 / Math.PI;
            r.Horizontal.Shift0 = (L1 + L2) * k + c;
            r.Horizontal.Shift1 = (L0 + L1 + L2) * k + c;
            r.Horizontal.Offset = c;
            r.Horizontal.IsAngleOk = Math.Abs(r.Horizontal.Angle) < _model.AngularError;
            r.Horizontal.IsOffsetOk = Math.Abs(r.Horizontal.Offset) < _model.OffsetError;

            r.Vertical.Angle = ap * 180 / Math.PI;
            r.Vertical.Offset = h;
            r.Vertical.Shift0 = (L1 + L2) * l + h;
            r.Vertical.Shift1 = (L0 + L1 + L2) * l + h;
            r.Vertical.IsAngleOk = Math.Abs(r.Vertical.Angle) < _model.AngularError;
            r.Vertical.IsOffsetOk = Math.Abs(r.Vertical.Offset) < _model.OffsetError;

            // Caches a copy, so later changes the caller makes to r do not reach the cache.
            _result = r.Clone();
            return r;
        }

        /// <summary>
        /// Same outputs as Calculate, but k is half the difference of the two side channel slopes
        /// taken directly, the vertical slope gets no error correction, and _angleError is not
        /// updated.
        /// </summary>
        public SolmedexResult CalculateOld()
        {
            if (!IsComplete)
                return null;

            if (_result != null)
                return _result.Clone();

            double L0 = _model.Distance0;
            double L1 = _model.Distance1 + _sample3.DistanceFromStartToChannel1;
            double L2 = _model.Distance2 - _sample3.DistanceFromStartToChannel1;

            double x11 = _sample3.DistanceChannel0;
            double x12 = _sample3.DistanceChannel1;
            double x21 = _sample9.DistanceChannel0;
            double x22 = _sample9.DistanceChannel1;
            double x31 = _sample12.DistanceChannel0;
            double x32 = _sample12.DistanceChannel1;
            double d = _sample3.DistanceChannels;

            double k = (x12 - x11 - x22 + x21) / d / 2;
            double al = Math.Asin(k);

            double l = (x32 - x31) / d;
            double ap = Math.Asin(l);

            double c1 = (x11 - x21) / 2 - k * (L2 - d);
            double c2 = (x12 - x22) / 2 - k * L2;
            double c = (c1 + c2) / 2;

            _deviceOffset = 4 * d;
            _plateOffset = _deviceOffset * Math.Cos(al) + L2 * k - (x12 - c);

            double h = x32 - (_deviceOffset * Math.Cos(ap) + L2 * l - _plateOffset);

            var r = new SolmedexResult();

            r.Horizontal.Angle = al * 180 / Math.PI;
            r.Horizontal.Shift0 = (L1 + L2) * k + c;
            r.Horizontal.Shift1 = (L0 + L1 + L2) * k + c;
            r.Horizontal.Offset = c;
            r.Horizontal.IsAngleOk = Math.Abs(r.Horizontal.Angle) < _model.AngularError;
            r.Horizontal.IsOffsetOk = Math.Abs(r.Horizontal.Offset) < _model.OffsetError;

            r.Vertical.Angle = ap * 180 / Math.PI;
            r.Vertical.Offset = h;
            r.Vertical.Shift0 = (L1 + L2) * l + h;
            r.Vertical.Shift1 = (L0 + L1 + L2) * l + h;
            r.Vertical.IsAngleOk = Math.Abs(r.Vertical.Angle) < _model.AngularError;
            r.Vertical.IsOffsetOk = Math.Abs(r.Vertical.Offset) < _model.OffsetError;

            _result = r.Clone();
            return r;
        }

        public SolmedexSideResult Calculate(SolmedexSample sample)
        {
            if ((_plateOffset == 0) && (_deviceOffset == 0))
                return null;

            // Unlike Calculate, this uses the model distances without the
            // DistanceFromStartToChannel1 adjustment and takes d from the given sample; its result
            // is not cached.
            double L0 = _model.Distance0;
            double L1 = _model.Distance1;
            double L2 = _model.Distance2;
            double x1 = sample.DistanceChannel0;
            double x2 = sample.DistanceChannel1;
            double d = sample.DistanceChannels;

            double al = Math.Asin((x2 - x1) / d) - _angleError;
            var k = Math.Sin(al);
            double c = x2 - (_deviceOffset * Math.Cos(al) + L2 * k - _plateOffset);

            var r = new SolmedexSideResult();
            r.Angle = al * 180 / Math.PI;
            r.Offset = c;
            r.Shift0 = (L1 + L2) * k + c;
            r.Shift1 = (L0 + L1 + L2) * k + c;
            r.IsAngleOk = Math.Abs(r.Angle) < _model.AngularError;
            r.IsOffsetOk = Math.Abs(r.Offset) < _model.OffsetError;

            return r;
        }
    }
}
