/*
 * Returns the command bytes that open a cash drawer.
 */
namespace Vip.PrinterESCPOS.Interfaces.Command
{
    internal interface IDrawer
    {
        byte[] Open();
    }
}
