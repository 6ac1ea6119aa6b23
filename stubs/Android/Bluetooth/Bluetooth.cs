// Stand-in for Android (Mono.Android) Android.Bluetooth and Java.Util.UUID: plain replacement so the
// app's own code runs here. The phone has one paired printer ("PRINTER-BT");
// what is written to its socket is kept in $QUABETRO_DATA/printer-bt.bin (default ~/.quabeTro) and
// shown as text lines "[printer] ..." on the text screen (MessagingCenter "Stub.Print").
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Android.Bluetooth
{
    /// <summary>The phone's Bluetooth adapter, switched on, with its list of paired devices.</summary>
    public sealed class BluetoothAdapter : IDisposable
    {
        static readonly BluetoothAdapter _default = new BluetoothAdapter();

        readonly List<BluetoothDevice> _bonded = new List<BluetoothDevice>();

        BluetoothAdapter()
        {
            _bonded.Add(new BluetoothDevice("PRINTER-BT", "00:11:22:33:44:55"));
        }

        public static BluetoothAdapter DefaultAdapter => _default;

        public bool IsEnabled => true;

        public ICollection<BluetoothDevice> BondedDevices => _bonded.AsReadOnly();

        /// <summary>Releases only the managed wrapper, as on Android; the adapter stays usable.</summary>
        public void Dispose() { }
    }

    public sealed class BluetoothDevice : IDisposable
    {
        internal BluetoothDevice(string name, string address)
        {
            Name = name;
            Address = address;
        }

        public string Name { get; }
        public string Address { get; }

        /// <summary>An RFCOMM socket to the device's service with that UUID (not connected yet).</summary>
        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid)
        {
            if (uuid == null)
                throw new ArgumentNullException(nameof(uuid));
            return new BluetoothSocket(this, uuid);
        }

        public void Dispose() { }
    }

    /// <summary>
    /// The printer offers the Serial Port Profile only: Connect to any other service fails as on
    /// Android ("service discovery failed").
    /// </summary>
    public sealed class BluetoothSocket : IDisposable
    {
        internal const string SerialPortProfile = "00001101-0000-1000-8000-00805f9b34fb";

        readonly Java.Util.UUID _uuid;
        PrinterStream _stream;

        internal BluetoothSocket(BluetoothDevice device, Java.Util.UUID uuid)
        {
            RemoteDevice = device;
            _uuid = uuid;
        }

        public BluetoothDevice RemoteDevice { get; }

        public bool IsConnected => _stream != null && !_stream.Closed;

        public Stream OutputStream
        {
            get
            {
                if (!IsConnected)
                    throw new IOException("socket not connected");
                return _stream;
            }
        }

        public void Connect()
        {
            if (!string.Equals(_uuid.ToString(), SerialPortProfile, StringComparison.OrdinalIgnoreCase))
                throw new IOException("read failed, socket might closed or timeout: service discovery failed");
            if (_stream == null || _stream.Closed)
                _stream = new PrinterStream(this);
        }

        public Task ConnectAsync() => Task.Run(Connect);

        public void Close()
        {
            _stream?.Close();
        }

        public void Dispose() => Close();
    }
}

namespace Java.Util
{
    public sealed class UUID
    {
        readonly Guid _value;

        UUID(Guid value) { _value = value; }

        public static UUID FromString(string name) => new UUID(Guid.Parse(name));

        public override string ToString() => _value.ToString("D");

        public override bool Equals(object obj) => obj is UUID other && other._value == _value;

        public override int GetHashCode() => _value.GetHashCode();
    }
}
