using JalvaRel.BLE.Mapping;
using System;

namespace JalvaRel.BLE.Parsers
{
    /// <summary>
    /// Интерфейс для классов, заполняющих виртуальные сигналы
    /// </summary>
    public interface ISignalParser
    {
        /// <summary>
        /// Ключ устройства (соответствует ключу шаблона)
        /// </summary>
        string DeviceKey { get; }

        /// <summary>
        /// Парсит данные по устройству
        /// </summary>
        void Parse(BleDevice group, BleSignalSet signalSet, DateTime time, SignalGroup template);
    }
}
