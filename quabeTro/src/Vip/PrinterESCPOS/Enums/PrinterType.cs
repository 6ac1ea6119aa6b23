/*
 * Printer families the ESC/POS types can be set to: Bematech or Epson.
 */
namespace Vip.PrinterESCPOS.Enums
{
    public enum PrinterType
    {
        Bematech,
        Epson,
    }
}
