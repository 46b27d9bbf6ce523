// Stand-in for the PDUnit.Communication device library, which no registry serves. JalvaRel.BLE
// marks its BleDevice with this interface and calls nothing through it.
namespace PDUnit.Communication
{
    public interface IDevice
    {
    }
}
