// Stand-in for a phone's BLE radio, which this host lacks. While running it replays the broadcast
// records of a text file, one a line as "address,name,rssi,payload" (address bytes in hex joined
// by ':', payload in hex), one record each interval and over and over, raising NewData on a timer
// thread as a radio's callback would.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using JalvaRel.BLE;

namespace BleFeed
{
    public class FileBleDataAdapter : IBleDataAdapter
    {
        readonly string _feedFile;
        readonly TimeSpan _interval;
        readonly object _lock = new object();
        Timer _timer;
        BleData[] _records;
        int _next;

        /// <summary>With no file named, the adapter runs but hears no broadcasts.</summary>
        public FileBleDataAdapter(string feedFile, TimeSpan interval)
        {
            _feedFile = feedFile;
            _interval = interval;
        }

        public event BleDataEventHandler NewData;

        public bool IsRunning
        {
            get { lock (_lock) return _timer != null; }
        }

        /// <summary>Reads the file anew and replays it from its first record.</summary>
        public void Start()
        {
            lock (_lock)
            {
                if (_timer != null)
                    return;
                _records = string.IsNullOrEmpty(_feedFile) ? new BleData[0] : File.ReadAllLines(_feedFile)
                    .Where(line => line.Trim().Length > 0).Select(Parse).ToArray();
                _next = 0;
                _timer = new Timer(_ => Broadcast(), null, _interval, _interval);
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        public void Restart()
        {
            Stop();
            Start();
        }

        public void Dispose() => Stop();

        void Broadcast()
        {
            BleData record;
            lock (_lock)
            {
                if (_timer == null || _records.Length == 0)
                    return;
                record = _records[_next];
                _next = (_next + 1) % _records.Length;
            }
            NewData?.Invoke(this, new BleDataEventArgs(record));
        }

        static BleData Parse(string line)
        {
            var fields = line.Split(',').Select(field => field.Trim()).ToArray();
            return new BleData
            {
                Address = fields[0].Split(':').Select(part => Convert.ToByte(part, 16)).ToArray(),
                DeviceName = fields[1],
                Rssi = int.Parse(fields[2]),
                Payload = Convert.FromHexString(fields[3])
            };
        }
    }
}
