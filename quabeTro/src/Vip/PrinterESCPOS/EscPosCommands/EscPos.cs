using System.Collections.Generic;
using System.Text;
using Vip.PrinterESCPOS.Interfaces.Command;

namespace Vip.PrinterESCPOS.EscPosCommands
{
    /// <summary>
    /// ESC/POS command set. The column counts are those of 58 mm paper (the test page rulers):
    /// 32 normal, 42 condensed (font B), 16 expanded (double width).
    /// </summary>
    internal partial class EscPos : IPrintCommand
    {
        public int ColsNomal => 32;
        public int ColsCondensed => 42;
        public int ColsExpanded => 16;

        public IInitializePrint InitializePrint { get; } = new InitializePrint();
        public IFontMode FontMode { get; } = new FontMode();
        public IFontWidth FontWidth { get; } = new FontWidth();
        public IAlignment Alignment { get; } = new Alignment();
        public IPaperCut PaperCut { get; } = new PaperCut();
        public IDrawer Drawer { get; } = new Drawer();
        public IQrCode QrCodePrint { get; } = new QrCode();
        public IBarCode BarCode { get; } = new BarCode();

        internal const byte ESC = 0x1B;
        internal const byte GS = 0x1D;
        internal const byte LF = 0x0A;

        /// <summary>Text in code page 850, the one the app prints with.</summary>
        internal static byte[] Texto(string value) => Encoding.GetEncoding(850).GetBytes(value ?? "");

        internal static byte[] Junta(params byte[][] partes)
        {
            var lista = new List<byte>();
            foreach (var p in partes)
                lista.AddRange(p);
            return lista.ToArray();
        }
    }

    internal class InitializePrint : IInitializePrint
    {
        // ESC @
        public byte[] Initialize() => new byte[] { EscPos.ESC, (byte)'@' };
    }
}
