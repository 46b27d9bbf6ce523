/*
 * Contract for loading the collection of signal group templates.
 */
using JalvaRel.BLE.Mapping;

namespace JalvaRel.BLE.Standard
{
    public interface ITemplateManager
    {
        SignalGroupCollection LoadTemplates();
    }
}
