namespace JalvaRel.BLE.Parsers
{
    public static class ParserManager
    {
        /// <summary>
        /// The array is empty and cannot be replaced, so Items never yields a parser.
        /// </summary>
        static readonly ISignalParser[] items = new ISignalParser[0];

        public static ISignalParser[] Items
        {
            get { return items; }
        }
    }
}
