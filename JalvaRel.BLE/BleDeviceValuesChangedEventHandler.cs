/*
 * Handler signature that receives a sender and BleDeviceValuesChangedEventArgs.
 */
namespace JalvaRel.BLE
{
    public delegate void BleDeviceValuesChangedEventHandler(object sender, BleDeviceValuesChangedEventArgs e);
}
