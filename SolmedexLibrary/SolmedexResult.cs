namespace SolmedexLibrary
{
    /// <summary>
    /// Result for both planes. Both sides are created when the object is built, so Calculate can
    /// fill them directly.
    /// </summary>
    public class SolmedexResult
    {
        private SolmedexSideResult _horizontal = new SolmedexSideResult();
        private SolmedexSideResult _vertical = new SolmedexSideResult();

        /// <summary>
        /// Расчёт для горизонтальной плоской пластины.
        /// </summary>
        public SolmedexSideResult Horizontal { get => _horizontal; set => _horizontal = value; }
        /// <summary>
        /// Расчёт для вертикальной цилиндрической пластины.
        /// </summary>
        public SolmedexSideResult Vertical { get => _vertical; set => _vertical = value; }

        /// <summary>
        /// Возвращает копию данного расчёта.
        /// </summary>
        /// <returns></returns>
        public SolmedexResult Clone()
        {
            var r = new SolmedexResult();

            // A null side stays a fresh empty side in the copy instead of becoming null.
            if (_horizontal != null)
                r.Horizontal = _horizontal.Clone();
            if (_vertical != null)
                r.Vertical = _vertical.Clone();

            return r;
        }
    }
}
