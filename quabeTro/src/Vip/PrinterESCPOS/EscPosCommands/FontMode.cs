/*
 * Produces the ESC/POS byte commands that switch print styles on and off. Each state overload maps
 * PrinterModeState.On to one fixed command, and any other state to the matching off command. Each
 * string overload passes its own On and Off commands to Envolve. A styled line is therefore
 * self-contained: the printer is left with that style off after the text.
 */
using Vip.PrinterESCPOS.Enums;
using Vip.PrinterESCPOS.Interfaces.Command;

namespace Vip.PrinterESCPOS.EscPosCommands
{
    /// <summary>
    /// The string overloads switch the style on, add the text and a line feed, and switch it off.
    /// </summary>
    internal class FontMode : IFontMode
    {
        /// <summary>
        /// Hands the on command, the text bytes from EscPos.Texto, the off command and one LF to
        /// EscPos.Junta, in that order. For example, Bold("A") passes ESC E 1, the bytes of "A",
        /// ESC E 0 and LF.
        /// </summary>
        static byte[] Envolve(byte[] on, byte[] off, string value)
            => EscPos.Junta(on, EscPos.Texto(value), off, new[] { EscPos.LF });

        // ESC 4 / ESC 5
        public byte[] Italic(PrinterModeState state)
            => new byte[] { EscPos.ESC, state == PrinterModeState.On ? (byte)'4' : (byte)'5' };

        public byte[] Italic(string value)
            => Envolve(Italic(PrinterModeState.On), Italic(PrinterModeState.Off), value);

        // ESC E n
        public byte[] Bold(PrinterModeState state)
            => new byte[] { EscPos.ESC, (byte)'E', state == PrinterModeState.On ? (byte)1 : (byte)0 };

        public byte[] Bold(string value)
            => Envolve(Bold(PrinterModeState.On), Bold(PrinterModeState.Off), value);

        // ESC - n
        public byte[] Underline(PrinterModeState state)
            => new byte[] { EscPos.ESC, (byte)'-', state == PrinterModeState.On ? (byte)1 : (byte)0 };

        public byte[] Underline(string value)
            => Envolve(Underline(PrinterModeState.On), Underline(PrinterModeState.Off), value);

        // GS ! 16 (double width) / GS ! 0
        public byte[] Expanded(PrinterModeState state)
            => new byte[] { EscPos.GS, (byte)'!', state == PrinterModeState.On ? (byte)16 : (byte)0 };

        public byte[] Expanded(string value)
            => Envolve(Expanded(PrinterModeState.On), Expanded(PrinterModeState.Off), value);

        // ESC ! 1 (font B) / ESC ! 0
        public byte[] Condensed(PrinterModeState state)
            => new byte[] { EscPos.ESC, (byte)'!', state == PrinterModeState.On ? (byte)1 : (byte)0 };

        public byte[] Condensed(string value)
            => Envolve(Condensed(PrinterModeState.On), Condensed(PrinterModeState.Off), value);
    }
}
