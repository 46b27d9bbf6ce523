/*
 * Contract for a disposable Bluetooth link. Start takes a device address and returns a success
 * flag, Write sends bytes, and incoming data, errors and disconnection are reported as events.
 */
using System;
using System.Threading.Tasks;

namespace JalvaRel.BLE.Standard
{
    public interface IBluetoothConnection : IDisposable
    {
        bool IsActive { get; }

        Task Write(byte[] buffer);

        Task<bool> Start(string deviceAddress);

        bool DeviceExists(string deviceAddress);

        Task Stop();

        event BluetoothReadEventHandler Read;
        event BluetoothErrorEventHandler Error;
        event EventHandler Disconnected;
    }
}
