/*
 * Persisted device records (address, template name and given name), kept in a list that BleService
 * saves and rebuilds devices from.
 */
using PDUnit.Communication;
using System.Collections.Generic;

namespace JalvaRel.BLE
{
    public class DeviceSaveInfo
    {
        public BleAddress Address { get; set; }

        public string TemplateName { get; set; }

        public string Name { get; set; }
    }

    public class DeviceSaveInfoCollection
    {
        private List<DeviceSaveInfo> _items = new List<DeviceSaveInfo>();
        public List<DeviceSaveInfo> Items
        {
            get { return _items; }
            set { _items = value; }
        }
    }
}
