/*
 * Handler signature for Bluetooth errors; its first parameter is named state.
 */
namespace JalvaRel.BLE.Standard
{
    public delegate void BluetoothErrorEventHandler(object state, BluetoothErrorEventArgs e);
}
