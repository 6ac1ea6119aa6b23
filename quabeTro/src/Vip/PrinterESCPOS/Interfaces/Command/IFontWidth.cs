/*
 * Command bytes for normal width, two double-width forms, and double height on and off.
 */
namespace Vip.PrinterESCPOS.Interfaces.Command
{
    internal interface IFontWidth
    {
        byte[] Normal();
        byte[] DoubleWidth2();
        byte[] DoubleWidth3();
        byte[] DuplaAlturaOn();
        byte[] DuplaAlturaOff();
    }
}
