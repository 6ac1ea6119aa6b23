using System.Collections.Generic;
using System.Text;
using Vip.PrinterESCPOS.Enums;
using Vip.PrinterESCPOS.Interfaces.Command;

namespace Vip.PrinterESCPOS.EscPosCommands
{
    internal class FontWidth : IFontWidth
    {
        // ESC ! 0
        public byte[] Normal() => new byte[] { EscPos.ESC, (byte)'!', 0 };

        // GS ! 16: double width
        public byte[] DoubleWidth2() => new byte[] { EscPos.GS, (byte)'!', 16 };

        // GS ! 32: triple width
        public byte[] DoubleWidth3() => new byte[] { EscPos.GS, (byte)'!', 32 };

        // GS ! 1: double height
        public byte[] DuplaAlturaOn() => new byte[] { EscPos.GS, (byte)'!', 1 };

        public byte[] DuplaAlturaOff() => new byte[] { EscPos.GS, (byte)'!', 0 };
    }

    internal class Alignment : IAlignment
    {
        // ESC a n
        public byte[] Left() => new byte[] { EscPos.ESC, (byte)'a', 0 };
        public byte[] Center() => new byte[] { EscPos.ESC, (byte)'a', 1 };
        public byte[] Right() => new byte[] { EscPos.ESC, (byte)'a', 2 };
    }

    internal class PaperCut : IPaperCut
    {
        // GS V 65 n
        public byte[] Full() => new byte[] { EscPos.GS, (byte)'V', 65, 0 };
        public byte[] Partial() => new byte[] { EscPos.GS, (byte)'V', 65, 1 };
    }

    internal class Drawer : IDrawer
    {
        // ESC p 0 60 120: pulse on pin 2
        public byte[] Open() => new byte[] { EscPos.ESC, (byte)'p', 0, 60, 120 };
    }

    /// <summary>
    /// GS ( k, model 2 QR: model, module size, error correction M, store the data, print it.
    /// </summary>
    internal class QrCode : IQrCode
    {
        public byte[] Print(string qrData) => Print(qrData, QrCodeSize.Size1);

        public byte[] Print(string qrData, QrCodeSize qrCodeSize)
        {
            byte modulo = qrCodeSize == QrCodeSize.Size0 ? (byte)4 : qrCodeSize == QrCodeSize.Size1 ? (byte)6 : (byte)8;
            var dados = Encoding.ASCII.GetBytes(qrData ?? "");
            int tamanho = dados.Length + 3;
            var cmd = new List<byte>();
            cmd.AddRange(new byte[] { EscPos.GS, (byte)'(', (byte)'k', 4, 0, 49, 65, 50, 0 });
            cmd.AddRange(new byte[] { EscPos.GS, (byte)'(', (byte)'k', 3, 0, 49, 67, modulo });
            cmd.AddRange(new byte[] { EscPos.GS, (byte)'(', (byte)'k', 3, 0, 49, 69, 49 });
            cmd.AddRange(new byte[] { EscPos.GS, (byte)'(', (byte)'k', (byte)(tamanho % 256), (byte)(tamanho / 256), 49, 80, 48 });
            cmd.AddRange(dados);
            cmd.AddRange(new byte[] { EscPos.GS, (byte)'(', (byte)'k', 3, 0, 49, 81, 48 });
            return cmd.ToArray();
        }
    }

    /// <summary>
    /// GS k, with the readable text below (GS H 2), height 50 dots (GS h) and module width 2 (GS w).
    /// </summary>
    internal class BarCode : IBarCode
    {
        static readonly byte[] Formato = { EscPos.GS, (byte)'H', 2, EscPos.GS, (byte)'h', 50, EscPos.GS, (byte)'w', 2 };

        // GS k 73 n: CODE128, code set B
        public byte[] Code128(string code)
        {
            var dados = Encoding.ASCII.GetBytes("{B" + code);
            return EscPos.Junta(Formato, new byte[] { EscPos.GS, (byte)'k', 73, (byte)dados.Length }, dados);
        }

        // GS k 4 ... NUL: CODE39
        public byte[] Code39(string code)
            => EscPos.Junta(Formato, new byte[] { EscPos.GS, (byte)'k', 4 }, Encoding.ASCII.GetBytes(code), new byte[] { 0 });

        // GS k 67 12: EAN-13 from its first 12 digits (the printer adds the check digit)
        public byte[] Ean13(string code)
        {
            var doze = code.Length > 12 ? code.Substring(0, 12) : code.PadLeft(12, '0');
            return EscPos.Junta(Formato, new byte[] { EscPos.GS, (byte)'k', 67, 12 }, Encoding.ASCII.GetBytes(doze));
        }
    }
}
