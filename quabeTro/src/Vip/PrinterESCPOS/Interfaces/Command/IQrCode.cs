/*
 * Builds QR code command bytes from data, optionally with a QrCodeSize.
 */
using Vip.PrinterESCPOS.Enums;

namespace Vip.PrinterESCPOS.Interfaces.Command
{
    internal interface IQrCode
    {
        byte[] Print(string qrData);

        byte[] Print(string qrData, QrCodeSize qrCodeSize);
    }
}
