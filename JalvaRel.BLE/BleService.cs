/*
 * Turns incoming advertisements into BleDevice updates and persists device and template data.
 * Assigning DatabaseAdapter loads saved devices and templates, rebuilds the device list and sets
 * the allowed template keys; assigning BleAdapter subscribes Adapter_NewData, and Init then starts
 * the adapter. Each packet is filtered by advertised name, matched or added by address, decoded
 * when a template is known and optionally stored, after which events fire. One lock guards the
 * device list, the save data and the templates, and ValuesChanged and DeviceDaraReceived handlers
 * run while that lock is held.
 */
using JalvaRel.BLE.Mapping;
using PDUnit.Communication;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalvaRel.BLE
{
    public class BleService
    {
        /// <summary>
        /// C# locks are reentrant, so a method holding this lock can call another that takes it, as
        /// Cleardevices does with SaveDevices.
        /// </summary>
        readonly object _lock = new object();

        DeviceSaveInfoCollection _saveInfoCollection;
        readonly List<BleDevice> _devices = new List<BleDevice>();
        SignalGroupCollection _templates;
        SignalGroupCollection _templatesOverride = new SignalGroupCollection();

        IDatabaseAdapter _databaseAdapter;

        IBleDataAdapter _bleAdapter;
        /// <summary>
        /// Template keys that an advertised name must match; the array is empty until
        /// DatabaseAdapter loads templates, so every packet is dropped before that.
        /// </summary>
        string[] _allowedKeys = new string[0];

        public void SaveDevices()
        {
            lock (_lock)
            {
                try
                {
                    // Without an adapter nothing is written; any exception is swallowed and the
                    // method just returns.
                    if (DatabaseAdapter == null) return;

                    _saveInfoCollection = new DeviceSaveInfoCollection();

                    // Only devices with a template are saved, because ResetDevices can rebuild a
                    // device only from a template name.
                    foreach (var item in _devices.Where(d => d.Template != null))
                    {
                        _saveInfoCollection.Items.Add(new DeviceSaveInfo()
                        {
                            Name = item.Name,
                            Address = item.Address,
                            TemplateName = item.Template.Name
                        });
                    }

                    DatabaseAdapter.SaveDeviceInfo(_saveInfoCollection);
                }
                catch
                {
                    return;
                }
            }
        }

        static readonly BleService instance = new BleService();
        public static BleService Instance
        {
            get { return instance; }
        }

        public SignalGroupCollection Templates
        {
            get { return _templates; }
        }

        public SignalGroupCollection TemplatesOverride
        {
            get { return _templatesOverride; }
        }

        public void SaveTemplatesOverride()
        {
            if (DatabaseAdapter == null) return;
            DatabaseAdapter.SaveTemplatesOverride(_templatesOverride);
        }

        public IEnumerable<SignalGroup> AllTempales
        {
            get
            {
                // Base templates come first, so a name lookup over this sequence prefers a base
                // template to an override with the same name.
                return _templates.Items.Concat(_templatesOverride.Items);
            }
        }

        public List<BleDevice> Devices
        {
            get { return _devices; }
        }

        public void Cleardevices()
        {
            lock (_lock)
            {
                _devices.Clear();
                // Writes the now empty list over the saved device info.
                SaveDevices();
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                if (BleAdapter != null && BleAdapter.IsRunning)
                    BleAdapter.Stop();
            }
        }

        public IDatabaseAdapter DatabaseAdapter
        {
            get { return _databaseAdapter; }
            set
            {
                _databaseAdapter = value;
                // Setting null only clears the reference; loaded devices and templates stay.
                if (_databaseAdapter == null) return;

                lock (_lock)
                {
                    try
                    {
                        _saveInfoCollection = _databaseAdapter.LoadDeviceInfo();

                        _templates = _databaseAdapter.LoadTemplates();
                        _templatesOverride = _databaseAdapter.LoadTemplatesOverride();

                        // Must follow both loads, because ResetDevices reads the new save info and
                        // looks up templates by name.
                        ResetDevices();

                        // Keys come from base templates only, so a device type defined only in
                        // overrides is filtered out of incoming data; a failed load keeps the
                        // previous keys.
                        var keys = _templates.Items.Select(i => i.TemplateKey).Distinct().ToList();

                        _allowedKeys = keys.ToArray();
                    }
                    catch
                    { }
                }
            }
        }

        public IBleDataAdapter BleAdapter
        {
            get { return _bleAdapter; }
            set
            {
                // Detach from the old adapter first so that only the current adapter feeds this
                // service.
                if (_bleAdapter != null)
                    _bleAdapter.NewData -= Adapter_NewData;

                _bleAdapter = value;

                if (_bleAdapter != null)
                    _bleAdapter.NewData += Adapter_NewData;
            }
        }

        public void Init()
        {
            lock (_lock)
            {
                // BleAdapter must be assigned before this call; an adapter that is already running
                // is not started again.
                if (!BleAdapter.IsRunning)
                {
                    BleAdapter.Start();
                }
            }
        }

        public void ResetDevices()
        {
            lock (_lock)
            {
                // Drops all live devices, including any found since the last save; saved entries
                // come back with IsVisible false until their next packet.
                _devices.Clear();

                if (_saveInfoCollection != null)
                {
                    if (_templates != null)
                    {
                        foreach (var dev in _saveInfoCollection.Items)
                        {
                            var template = AllTempales.FirstOrDefault(t => t.Name == dev.TemplateName);

                            if (template != null)
                            {
                                _devices.Add(new BleDevice
                                {
                                    Name = dev.Name,
                                    Template = template,
                                    Address = dev.Address,
                                    IsVisible = false
                                });
                            }
                        }
                    }
                }
            }
        }

        private void Adapter_NewData(object sender, BleDataEventArgs e)
        {
            try
            {
                lock (_lock)
                {
                    // Packets whose advertised name is not a known template key stop here, but
                    // NewData still fires from finally.
                    if (!_allowedKeys.Contains(e.Data.DeviceName))
                        return;

                    var address = new BleAddress(e.Data.Address);
                    // Matching is by address only; the first packet from an unknown address
                    // creates the device.
                    var device = _devices.FirstOrDefault(d => d.Address.IsEqyals(address));

                    if (device == null)
                    {
                        device = new BleDevice
                        {
                            Address = address
                        };

                        if (device.Template == null && _templates != null)
                        {
                            // A new device gets the base template whose TemplateKey equals the
                            // advertised name; overrides are not searched here.
                            var template = _templates.Items.FirstOrDefault(i => i.TemplateKey == e.Data.DeviceName);

                            if (template != null)
                                device.Template = template;
                        }

                        Devices.Add(device);
                    }

                    device.IsVisible = true;
                    device.Rssi = e.Data.Rssi;

                    var signalSet = BleSignalSet.Create(e.Data);

                    device.Updated = DateTime.Now;
                    if (device.Template != null)
                    {
                        // With a template the packet is decoded at once and the raw set discarded;
                        // without one the set is kept so that UpdateValues can decode it once a
                        // template is assigned.
                        SignalValueProcessor.SetValues(device, signalSet, device.Updated);

                        OnValuesChanged(device);

                        // Readings are stored unless the template's SaveMode is Ignore. An
                        // exception anywhere in this block is swallowed and skips the remaining
                        // steps, including DeviceDaraReceived.
                        if (device.Template.SaveMode != SignalSaveMode.Ignore)
                            _databaseAdapter.InsertValues(device);
                        device.SignalSet = null;
                    }
                    else
                        device.SignalSet = signalSet;

                    OnDeviceDaraReceived(device);
                }
            }

            catch { }
            finally
            {
                // Raised for every packet, filtered or not, after the lock has been released.
                OnNewData(sender, e);
            }
        }

        #region Data
        public event BleDataEventHandler NewData;

        protected virtual void OnNewData(object sender, BleDataEventArgs e)
        {
            NewData?.Invoke(sender, e);
        }
        #endregion Data

        public event BleDeviceValuesChangedEventHandler DeviceDaraReceived;

        protected virtual void OnDeviceDaraReceived(BleDevice device)
        {
            DeviceDaraReceived?.Invoke(this, new BleDeviceValuesChangedEventArgs(device));
        }

        public event BleDeviceValuesChangedEventHandler ValuesChanged;

        protected virtual void OnValuesChanged(BleDevice device)
        {
            ValuesChanged?.Invoke(this, new BleDeviceValuesChangedEventArgs(device));
        }
    }
}
