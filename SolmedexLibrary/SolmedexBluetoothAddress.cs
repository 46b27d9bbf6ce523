using System.Xml.Serialization;
using System.Linq;

namespace SolmedexLibrary
{
    /// <summary>
    /// Holds a six-byte device address and keeps a colon-joined decimal string of it for comparison
    /// and display.
    /// </summary>
    public class SolmedexBluetoothAddress
    {
        private byte[] _address;
        private string _addressString;

        public SolmedexBluetoothAddress()
        {
            _address = new byte[6];
            ConvertToString();
        }

        /// <summary>
        /// Input that is null or not exactly six bytes is ignored, leaving both the address and its
        /// string null.
        /// </summary>
        public SolmedexBluetoothAddress(byte[] address)
        {
            if (address == null || address.Length != 6)
                return;

            _address = new byte[6];

            // The bytes are copied, so later changes to the caller's array do not reach this
            // object.
            for (int i = 0; i < address.Length; i++)
                _address[i] = address[i];

            ConvertToString();
        }

        /// <summary>
        /// Адрес Bluetooth устройства (12 цифр).
        /// </summary>
        public byte[] Address
        {
            get
            {
                return _address;
            }
            set
            {
                // The array is stored as given, not copied, and its length is not checked; the
                // string is rebuilt on every set.
                _address = value;
                ConvertToString();
            }
        }
        /// <summary>
        /// Адрес Bluetooth устройства в виде строки.
        /// </summary>
        [XmlIgnore]
        public string AddressString { get => _addressString; }

        /// <summary>
        /// Конвертирует адрес для удобства обработки.
        /// </summary>
        private void ConvertToString()
        {
            if (_address == null)
            {
                _addressString = null;
                return;
            }

            // Bytes are written in decimal, so {1, 2, 3, 4, 5, 255} becomes "1:2:3:4:5:255".
            _addressString = $"{_address[0]}";

            for (int i = 1; i < Address.Length; i++)
                _addressString = $"{_addressString}:{_address[i]}";
        }

        /// <summary>
        /// Возвращает истину, если адреса идентичны.
        /// </summary>
        /// <param name="a">Сравнимый адрес.</param>
        /// <returns></returns>
        public bool IsEqual(SolmedexBluetoothAddress a)
        {
            // Comparison goes by the string form, so two objects holding the same bytes count as
            // equal.
            if (this == null && a == null)
                return true;
            if (this == null || a == null)
                return false;
            return AddressString == a.AddressString;
        }

        public override string ToString()
        {
            return AddressString;
        }

        public SolmedexBluetoothAddress Clone()
        {
            // Clone copies the byte array, so the clone shares no storage with this object; a null
            // address stays null.
            return new SolmedexBluetoothAddress
            {
                Address = Address?.ToArray()
            };
        }
    }
}
