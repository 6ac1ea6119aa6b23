/*
 * Returns printer command bytes for Code128, Code39 or EAN-13 barcodes of the given text.
 */
namespace Vip.PrinterESCPOS.Interfaces.Command
{
    public interface IBarCode
    {
        byte[] Code128(string code);
        byte[] Code39(string code);
        byte[] Ean13(string code);
    }
}
