using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Bluetooth;
using Java.Util;
using quabeTro.Droid;
using quabeTro.PrinterBT;
using Xamarin.Forms;

[assembly: Dependency(typeof(BlueToothService))]
namespace quabeTro.Droid
{
    /// <summary>
    /// Prints on a paired Bluetooth printer through its Serial Port Profile socket. The bytes are
    /// written as given (ESC/POS built by the caller).
    /// </summary>
    public class BlueToothService : IBlueToothService
    {
        static readonly UUID SerialPortProfile = UUID.FromString("00001101-0000-1000-8000-00805f9b34fb");

        /// <summary>
        /// Names of the paired devices; empty when the phone has no Bluetooth.
        /// </summary>
        public IList<string> GetDeviceList()
        {
            BluetoothAdapter adapter = BluetoothAdapter.DefaultAdapter;
            if (adapter?.BondedDevices == null)
                return new List<string>();
            return adapter.BondedDevices.Select(d => d.Name).ToList();
        }

        /// <summary>
        /// False when no paired device has that name or the printer cannot be reached.
        /// </summary>
        public async Task<bool> Print(string deviceName, byte[] text)
        {
            BluetoothDevice device = BluetoothAdapter.DefaultAdapter?.BondedDevices?.FirstOrDefault(d => d.Name == deviceName);
            if (device == null || text == null)
                return false;
            try
            {
                using (BluetoothSocket socket = device.CreateRfcommSocketToServiceRecord(SerialPortProfile))
                {
                    await socket.ConnectAsync().ConfigureAwait(false);
                    await socket.OutputStream.WriteAsync(text, 0, text.Length).ConfigureAwait(false);
                    await socket.OutputStream.FlushAsync().ConfigureAwait(false);
                    socket.Close();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
