namespace JalvaRel.BLE.Parsers
{
    public static class ParserManager
    {
        /// <summary>
        /// One parser per template key; SetValues picks the one whose DeviceKey matches.
        /// </summary>
        static readonly ISignalParser[] items = new ISignalParser[] { new OPNParser() };

        public static ISignalParser[] Items
        {
            get { return items; }
        }
    }
}
