/*
 * Holds the list of templates that the database adapter loads and saves.
 */
using System.Collections.Generic;

namespace JalvaRel.BLE.Mapping
{
    public class SignalGroupCollection
    {
        private List<SignalGroup> _items = new List<SignalGroup>();
        public List<SignalGroup> Items
        {
            get { return _items; }
            set { _items = value; }
        }
    }
}
