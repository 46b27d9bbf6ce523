/*
 * Drives the shared BleService through a Radio whose Push raises a broadcast before returning, and
 * a Store that keeps everything in memory, so each test asserts right after pushing. A payload's
 * first byte is a command and the rest are little-endian 16-bit words, placed from address 0 for
 * command 0, 9 for command 1 and 18 for command 2. Templates come from Use, devices and their
 * values from the service's list, and saved values from the lines the Store records on each
 * insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalvaRel.BLE;
using JalvaRel.BLE.Mapping;
using Xunit;

namespace Tests
{
    /// <summary>
    /// BleService as a caller uses it: templates and saved devices come from the caller's
    /// IDatabaseAdapter, broadcasts from its IBleDataAdapter. The service is one shared instance,
    /// so each test hands it a new store, which resets its devices and keys.
    /// </summary>
    public class BleServiceTests
    {
        /// <summary>
        /// Start and Stop only flip IsRunning, the one state the tests read; Restart and Dispose do
        /// nothing.
        /// </summary>
        class Radio : IBleDataAdapter
        {
            public bool IsRunning { get; private set; }
            public event BleDataEventHandler NewData;
            public void Start() => IsRunning = true;
            public void Stop() => IsRunning = false;
            public void Restart() { }
            public void Dispose() { }

            /// <summary>
            /// Only the last address byte varies, so address 7 shows as "010203040507"; the payload
            /// is given as hex.
            /// </summary>
            public void Push(string name, byte address, string payload) =>
                NewData?.Invoke(this, new BleDataEventArgs(new BleData
                {
                    DeviceName = name,
                    Address = new byte[] { 1, 2, 3, 4, 5, address },
                    Rssi = -60,
                    Payload = Convert.FromHexString(payload)
                }));
        }

        /// <summary>
        /// Saving devices or overrides replaces the collection that the next load returns, and each
        /// insert is kept as a line of template name and values joined by ';', such as "D sensor
        /// 6".
        /// </summary>
        class Store : IDatabaseAdapter
        {
            public SignalGroupCollection Templates = new SignalGroupCollection();
            public SignalGroupCollection Overrides = new SignalGroupCollection();
            public DeviceSaveInfoCollection Saved = new DeviceSaveInfoCollection();
            public readonly List<string> Inserted = new List<string>();

            public DeviceSaveInfoCollection LoadDeviceInfo() => Saved;
            public void SaveDeviceInfo(DeviceSaveInfoCollection collection) => Saved = collection;
            public SignalGroupCollection LoadTemplates() => Templates;
            public SignalGroupCollection LoadTemplatesOverride() => Overrides;
            public void SaveTemplatesOverride(SignalGroupCollection templates) => Overrides = templates;
            public List<KeyValuePair<DateTime, double>> SelectValues(BleDevice device, SignalValue signal, DateTime from, DateTime to) => null;
            public void InsertValues(BleDevice device) => Inserted.Add(device.Template.Name + " " + string.Join(";", device.Values.Select(v => v.Value)));
            public void DropArchive() { }
        }

        /// <summary>
        /// Broadcast names are matched against TemplateKey, while devices show Name, so "OPN" comes
        /// back as "OPN sensor".
        /// </summary>
        static SignalGroup Template(string key, params Signal[] items) =>
            new SignalGroup { TemplateKey = key, Name = key + " sensor", Items = items.ToList() };

        /// <summary>
        /// xUnit builds a new test class, and so a new Radio, for each fact, but this service is
        /// the same object in every test and keeps what Use gave it last.
        /// </summary>
        static readonly BleService Service = BleService.Instance;
        readonly Radio _radio = new Radio();

        /// <summary>
        /// Called first in each test: per the summary, the new store resets the service's devices,
        /// and the radio is this test's own.
        /// </summary>
        Store Use(params SignalGroup[] templates)
        {
            var store = new Store { Templates = new SignalGroupCollection { Items = templates.ToList() } };
            Service.DatabaseAdapter = store;
            Service.BleAdapter = _radio;
            return store;
        }

        /// <summary>
        /// Single throws when the device has no value or several for the address, so a mismatched
        /// template fails here.
        /// </summary>
        static SignalValue Value(BleDevice device, ushort address) => device.Values.Single(v => v.SourceSignal.Address == address);

        [Fact]
        public void BroadcastIsTrackedAsADeviceDecodedStoredAndAnnounced()
        {
            // Command 2 puts its words at addresses 18 to 23; the OPN parser makes the virtual 20
            // from words 20 and 23: 3 and 4 after scaling give 5 × 0.020 × 0.707.
            var store = Use(Template("OPN", new Signal { Address = 18, A = 0.5f, B = 1 }, new Signal { Address = 20, Virtual = 1 }));
            var events = new List<string>();
            Service.NewData += (s, e) => events.Add("new " + e.Data.DeviceName);
            Service.DeviceDaraReceived += (s, e) => events.Add("received " + e.Device.Type);
            Service.ValuesChanged += (s, e) => events.Add("values " + e.Device.Type);
            Service.Init();

            // Word 18 is 0x000A = 10, and 10 × 0.5 + 1 gives the 6 asserted below; words 20 and 23
            // are 0x0030 and 0x0040.
            _radio.Push("OPN", 7, "02" + "0A00" + "0000" + "3000" + "0000" + "0000" + "4000");

            var device = Assert.Single(Service.Devices);
            // Only Radio.Start sets IsRunning, so the service started the adapter that Use gave
            // it.
            Assert.True(_radio.IsRunning);
            Assert.Equal(("OPN sensor", "010203040507", -60, true), (device.Template.Name, device.Address.Address, device.Rssi, device.IsVisible));
            Assert.Equal(6, Value(device, 18).Value);
            Assert.Equal(0.0707, Value(device, 20).Value, 6);
            // One broadcast raises ValuesChanged first, then DeviceDaraReceived, and NewData last.
            Assert.Equal(new[] { "values OPN", "received OPN", "new OPN" }, events);
            // One insert for one broadcast, with the virtual value written as its double text.
            Assert.Equal(new[] { "OPN sensor 6;" + Value(device, 20).Value }, store.Inserted);
        }

        [Fact]
        public void OnlyBaseTemplateKeysLetBroadcastsInAndAnAddressIsOneDeviceWithTheTemplateOfItsKey()
        {
            var store = Use(Template("A"), Template("B"));
            store.Overrides.Items.Add(Template("C"));
            // Assigned again after C joins the overrides, so the service reads the store with C in
            // it; C still admits no broadcast below.
            Service.DatabaseAdapter = store;
            var heard = 0;
            Service.NewData += (s, e) => heard++;

            // An unknown name and the override-only key C both leave the device list empty.
            _radio.Push("PHONE", 1, "00");
            _radio.Push("C", 1, "00");
            Assert.Empty(Service.Devices);

            _radio.Push("B", 1, "00");
            _radio.Push("A", 1, "00");
            _radio.Push("A", 2, "00");

            // B at 1, A at 1 and A at 2 give two devices, listed in the order they were first
            // heard.
            Assert.Equal(new[] { "B sensor", "A sensor" }, Service.Devices.Select(d => d.Template.Name));
            // heard counts all five pushes, so NewData is raised even for broadcasts that make no
            // device.
            Assert.Equal(5, heard);
        }

        [Fact]
        public void EachDataTypeIsDecodedFromItsWordsAndAMissingWordKeepsTheValue()
        {
            var store = Use(Template("T",
                new Signal { Address = 0, A = 0.1f, B = -5 },
                new Signal { Address = 1, DataType = SignalDataType.Int16 },
                new Signal { Address = 2, DataType = SignalDataType.Float, A = 2, B = 1 },
                new Signal { Address = 4, DataType = SignalDataType.UInt32 },
                new Signal { Address = 6, DataType = SignalDataType.Int32 },
                new Signal { Address = 9 }));

            // Words are little-endian and the one above a 32-bit signal's address is its high word.
            _radio.Push("T", 1, "00" + "FA00" + "FFFF" + "0000803F" + "02000100" + "FEFFFFFF");
            // Command 1 starts at address 9, so this broadcast sets only that signal, 0x0007
            // giving 7 with no A, B or DataType; addresses 0 to 6 keep the first broadcast's
            // values.
            _radio.Push("T", 1, "01" + "0700");

            var device = Assert.Single(Service.Devices);
            // Traced: 0x00FA = 250, × 0.1 − 5 = 20; 0xFFFF as Int16 = −1; 0x3F800000 as float = 1,
            // × 2 + 1 = 3; low word 2 and high word 1 give 65538; 0xFFFFFFFE as Int32 = −2.
            // Rounding absorbs the float error of A = 0.1f.
            Assert.Equal(new double[] { 20, -1, 3, 65538, -2, 7 }, new ushort[] { 0, 1, 2, 4, 6, 9 }.Select(a => Math.Round(Value(device, a).Value, 5)));
            // Each broadcast inserts once, even the one that sets a single signal.
            Assert.Equal(2, store.Inserted.Count);
        }

        [Fact]
        public void ValuesOfATemplateThatIgnoresSavingAreNotInserted()
        {
            var ignored = Template("I", new Signal { Address = 0 });
            ignored.SaveMode = SignalSaveMode.Ignore;
            var store = Use(ignored, Template("D", new Signal { Address = 0 }));

            _radio.Push("I", 1, "000500");
            _radio.Push("D", 2, "000600");

            Assert.Equal(new double[] { 5, 6 }, Service.Devices.Select(d => d.Values[0].Value));
            // Both values are decoded, but only D's save mode lets its values reach InsertValues.
            Assert.Equal(new[] { "D sensor 6" }, store.Inserted);
        }

        [Fact]
        public void EnabledThresholdsRateAVisibleValueByTheMostSevereLimitItExceeds()
        {
            Threshold Limit(ThresholdState state, double value, bool enabled = true) =>
                new Threshold { State = state, Value = value, IsEnabled = enabled };
            Use(Template("T",
                new Signal { Address = 0, Thresholds = { Limit(ThresholdState.Alarm, 80), Limit(ThresholdState.Warning, 50), Limit(ThresholdState.Alarm, 5, false) } },
                new Signal { Address = 1, Thresholds = { Limit(ThresholdState.Warning, 5, false) } },
                new Signal { Address = 2, IsVisible = false, Thresholds = { Limit(ThresholdState.Warning, 5) } }));

            var states = new List<ThresholdState>();
            // Word 0 takes 0x3C, 0x5A, 0x50 and 0x28, that is 60, 90, 80 and 40, while words 1 and
            // 2 stay at 0x64 = 100.
            foreach (var raw in new[] { "3C", "5A", "50", "28" })
            {
                _radio.Push("T", 1, "00" + raw + "00" + "6400" + "6400");
                states.Add(Value(Service.Devices[0], 0).State);
            }

            // 60 passes only the Warning at 50, and 90 passes the Alarm at 80. 80 equals the Alarm
            // and is rated Warning, so a limit must be exceeded. 40 is Ok although it exceeds the
            // disabled Alarm at 5.
            Assert.Equal(new[] { ThresholdState.Warning, ThresholdState.Alarm, ThresholdState.Warning, ThresholdState.Ok }, states);
            // Undefined when no enabled limit applies, and for a hidden signal even when its value
            // is above an enabled limit.
            Assert.Equal(ThresholdState.Undefined, Value(Service.Devices[0], 1).State);
            Assert.Equal(ThresholdState.Undefined, Value(Service.Devices[0], 2).State);
        }

        [Fact]
        public void DevicesWithATemplateAreSavedAndComeBackHiddenUntilHeard()
        {
            var store = Use(Template("A"));
            _radio.Push("A", 1, "00");
            Service.Devices[0].Name = "pump";
            // A device with no template, added straight to the list.
            Service.Devices.Add(new BleDevice { Address = new PDUnit.Communication.BleAddress(new byte[] { 9 }) });

            Service.SaveDevices();
            // An entry whose template name matches no template, added to what the service saved.
            store.Saved.Items.Add(new DeviceSaveInfo { Name = "gone", TemplateName = "X sensor" });
            // Reassigning reloads from Saved: the device with no template was not saved and "gone"
            // is dropped, so only the pump is left.
            Service.DatabaseAdapter = store;

            var device = Assert.Single(Service.Devices);
            // The reloaded device keeps its name, template and address, but it is hidden until it
            // is heard again.
            Assert.Equal(("pump", "A sensor", "010203040501", false), (device.Name, device.Template.Name, device.Address.Address, device.IsVisible));
            _radio.Push("A", 1, "00");
            // A broadcast from the saved address reuses the reloaded object instead of adding a
            // device.
            Assert.Same(device, Assert.Single(Service.Devices));
            Assert.True(device.IsVisible);

            Service.Cleardevices();
            // Cleardevices also empties the saved collection in the store.
            Assert.Empty(store.Saved.Items);
        }
    }
}
