/*
 * Three QR code size steps, taken by the sized overload of IQrCode.Print.
 */
namespace Vip.PrinterESCPOS.Enums
{
    public enum QrCodeSize
    {
        Size0,
        Size1,
        Size2,
    }
}
