/*
 * Contract for a disposable BLE data source that can be started, stopped and restarted, and that
 * reports received data through NewData.
 */
using System;

namespace JalvaRel.BLE
{
    public delegate void BleDataEventHandler(object sender, BleDataEventArgs e);

    public interface IBleDataAdapter : IDisposable
    {
        void Start();

        void Stop();

        bool IsRunning { get; }

        void Restart();

        event BleDataEventHandler NewData;
    }
}
