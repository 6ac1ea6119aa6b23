/*
 * Style commands for italic, bold, underline, expanded and condensed text. Each style has one
 * overload that takes text and one that takes a PrinterModeState to switch the style on or off,
 * and both return raw command bytes.
 */
using PrinterModeState = Vip.PrinterESCPOS.Enums.PrinterModeState;

namespace Vip.PrinterESCPOS.Interfaces.Command
{
    internal interface IFontMode
    {
        byte[] Italic(string value);

        byte[] Italic(PrinterModeState state);

        byte[] Bold(string value);

        byte[] Bold(PrinterModeState state);

        byte[] Underline(string value);

        byte[] Underline(PrinterModeState state);

        byte[] Expanded(string value);

        byte[] Expanded(PrinterModeState state);

        byte[] Condensed(string value);

        byte[] Condensed(PrinterModeState state);
    }
}
