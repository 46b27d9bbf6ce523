/*
 * Handler signature that receives raw read bytes as BluetoothReadEventArgs.
 */
namespace JalvaRel.BLE.Standard
{
    public delegate void BluetoothReadEventHandler(object state, BluetoothReadEventArgs e);
}
