namespace SolmedexLibrary
{
    /// <summary>
    /// Result for one plane; the IsAngleOk and IsOffsetOk flags are set by the calculation, not
    /// recomputed here.
    /// </summary>
    public class SolmedexSideResult
    {
        /// <summary>
        /// Angle is in degrees; Offset and the shifts use the same length unit as the model
        /// distances.
        /// </summary>
        private double _angle = 0;
        private double _offset = 0;
        private double _shift0 = 0;
        private double _shift1 = 0;
        private bool _isAngleOk = false;
        private bool _isOffsetOk = false;

        /// <summary>
        /// Угол в градусах.
        /// </summary>
        public double Angle { get => _angle; set => _angle = value; }
        /// <summary>
        /// Смещение в миллиметрах.
        /// </summary>
        public double Offset { get => _offset; set => _offset = value; }
        /// <summary>
        /// Величина смещения по первому каналу в миллиметрах.
        /// </summary>
        public double Shift0 { get => _shift0; set => _shift0 = value; }
        /// <summary>
        /// Величина смещения по второму каналу в миллиметрах.
        /// </summary>
        public double Shift1 { get => _shift1; set => _shift1 = value; }
        /// <summary>
        /// Признак соответствия угла диапазону допустимой погрешности.
        /// </summary>
        public bool IsAngleOk { get => _isAngleOk; set => _isAngleOk = value; }
        /// <summary>
        /// Признак соответствия смещения диапазону допустимой погрешности.
        /// </summary>
        public bool IsOffsetOk { get => _isOffsetOk; set => _isOffsetOk = value; }

        /// <summary>
        /// Возвращает копию данного расчёта.
        /// </summary>
        /// <returns></returns>
        public SolmedexSideResult Clone()
        {
            // A plain field copy; the copy does not change when the original is edited later.
            return new SolmedexSideResult
            {
                Angle = Angle,
                IsAngleOk = IsAngleOk,
                IsOffsetOk = IsOffsetOk,
                Offset = Offset,
                Shift0 = Shift0,
                Shift1 = Shift1
            };
        }
    }
}
