/*
 * Returns the printer command bytes for left, right or center alignment.
 */
namespace Vip.PrinterESCPOS.Interfaces.Command
{
    internal interface IAlignment
    {
        byte[] Left();
        byte[] Right();
        byte[] Center();
    }
}
