using JalvaRel.BLE.Mapping;
using System;
using System.Collections.Generic;

namespace JalvaRel.BLE
{
    /// <summary>
    /// Интерфейс для работы с базой данных
    /// </summary>
    public interface IDatabaseAdapter
    {
        /// <summary>
        /// Получить список устройств для отслеживания
        /// </summary>
        DeviceSaveInfoCollection LoadDeviceInfo();

        /// <summary>
        /// Записать список устройств для отслеживания
        /// </summary>
        void SaveDeviceInfo(DeviceSaveInfoCollection collection);

        /// <summary>
        /// Получить описания устройств (протоколы)
        /// </summary>
        SignalGroupCollection LoadTemplates();

        /// <summary>
        /// Получить пользовательские описания протоколов в случае если они отличаются от стандартных
        /// </summary>
        SignalGroupCollection LoadTemplatesOverride();

        /// <summary>
        /// Записать пользовательские описания протоколов
        /// </summary>
        void SaveTemplatesOverride(SignalGroupCollection templates);

        /// <summary>
        /// Получить историю по сигналу
        /// </summary>
        List<KeyValuePair<DateTime, double>> SelectValues(BleDevice device, SignalValue signal, DateTime from, DateTime to);

        /// <summary>
        /// Записать набор сигналов в базу данных
        /// </summary>
        void InsertValues(BleDevice device);

        /// <summary>
        /// Опустошить архив значений
        /// </summary>
        void DropArchive();
    }
}
