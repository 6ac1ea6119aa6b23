/*
 * Lists Bluetooth device names and sends a byte array to one of them by name, returning a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace quabeTro.PrinterBT
{
    public interface IBlueToothService
    {
        IList<string> GetDeviceList();
        Task<bool> Print(string deviceName, byte[] text);
    }
}
