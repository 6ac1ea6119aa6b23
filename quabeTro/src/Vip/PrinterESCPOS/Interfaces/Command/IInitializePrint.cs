/*
 * Returns the printer initialization command as bytes.
 */
namespace Vip.PrinterESCPOS.Interfaces.Command
{
    internal interface IInitializePrint
    {
        byte[] Initialize();
    }
}
