/*
 * Turns a BMP file into ESC/POS graphics commands. LeBmp decodes the pixels into a grid of dark
 * dots and shrinks it to a maximum width. BufferImage packs that grid into a GS 8 L raster store
 * command, and PrintImage wraps it between the density and print commands. Unreadable bytes give
 * an empty array at every step.
 */
using System;
using System.Collections.Generic;
using Vip.PrinterESCPOS.Interfaces.Printer;

namespace Vip.PrinterESCPOS.EscPosCommands
{
    /// <summary>
    /// Images through the graphics commands GS ( L / GS 8 L. The image is a BMP file (1, 4, 8, 24
    /// or 32 bits, uncompressed); a dark pixel prints as a dot. Bytes that are no BMP give an empty
    /// array.
    /// </summary>
    internal partial class EscPos : ICommandEmitter
    {
        // GS ( L fn 49: 180 dpi (50) or 360 dpi (51)
        public byte[] SetImageDensity(bool isHiDPI)
        {
            byte d = isHiDPI ? (byte)51 : (byte)50;
            return new byte[] { GS, (byte)'(', (byte)'L', 4, 0, 48, 49, d, d };
        }

        // GS 8 L fn 112: stores the raster in the print buffer; color 1..4 selects c = 49..52
        public byte[] BufferImage(byte[] image, int maxWidth, int color = 1)
        {
            bool[,] pontos = LeBmp(image, maxWidth, out int largura, out int altura);
            if (pontos == null)
                return new byte[0];

            // Each raster row is padded to whole bytes, so an image 100 dots wide gives (100+7)/8
            // = 13 bytes per row.
            int bytesLinha = (largura + 7) / 8;
            var cmd = new List<byte>();
            // The count p covers the 10 header bytes after the length field plus the raster,
            // written as four little-endian bytes; 13 bytes × 50 rows gives p = 660, sent as 148,
            // 2, 0, 0.
            int p = 10 + bytesLinha * altura;
            cmd.AddRange(new byte[] { GS, (byte)'8', (byte)'L', (byte)p, (byte)(p >> 8), (byte)(p >> 16), (byte)(p >> 24) });
            cmd.AddRange(new byte[] { 48, 112, 48, 1, 1, (byte)(48 + color) });
            cmd.AddRange(new byte[] { (byte)(largura % 256), (byte)(largura / 256), (byte)(altura % 256), (byte)(altura / 256) });
            for (int y = 0; y < altura; y++)
                for (int b = 0; b < bytesLinha; b++)
                {
                    byte v = 0;
                    // Dots are packed most significant bit first, so the leftmost dot of each byte
                    // sets 0x80; bits past the image width stay zero as padding.
                    for (int bit = 0; bit < 8; bit++)
                    {
                        int x = b * 8 + bit;
                        if (x < largura && pontos[x, y])
                            v |= (byte)(0x80 >> bit);
                    }
                    cmd.Add(v);
                }
            return cmd.ToArray();
        }

        // GS ( L fn 50: prints the stored graphics
        public byte[] WriteImageFromBuffer() => new byte[] { GS, (byte)'(', (byte)'L', 2, 0, 48, 50 };

        public byte[] PrintImage(byte[] image, bool isHiDPI, int maxWidth = -1, int color = 1)
        {
            var buffer = BufferImage(image, maxWidth, color);
            // An unreadable image returns only the empty buffer, so no density or print command is
            // emitted either.
            if (buffer.Length == 0)
                return buffer;
            return Junta(SetImageDensity(isHiDPI), buffer, WriteImageFromBuffer());
        }

        /// <summary>
        /// Dots of the BMP (true = dark), scaled down to maxWidth dots when it is wider.
        /// </summary>
        static bool[,] LeBmp(byte[] bmp, int maxWidth, out int largura, out int altura)
        {
            largura = altura = 0;
            if (bmp == null || bmp.Length < 54 || bmp[0] != 'B' || bmp[1] != 'M')
                return null;
            // Header fields are read little-endian at fixed BMP offsets: pixel data start, DIB
            // header size, width, signed height, bits per pixel and compression.
            int inicio = BitConverter.ToInt32(bmp, 10);
            int dib = BitConverter.ToInt32(bmp, 14);
            int w = BitConverter.ToInt32(bmp, 18);
            int hBmp = BitConverter.ToInt32(bmp, 22);
            int bpp = BitConverter.ToInt16(bmp, 28);
            int compressao = BitConverter.ToInt32(bmp, 30);
            int h = Math.Abs(hBmp);
            if (w <= 0 || h == 0 || !(compressao == 0 || (compressao == 3 && bpp == 32)))
                return null;
            if (bpp != 1 && bpp != 4 && bpp != 8 && bpp != 24 && bpp != 32)
                return null;
            // BMP rows are padded to 4-byte multiples: 24 bpp at width 10 gives (240+31)/32*4 = 32
            // bytes.
            int linha = ((w * bpp + 31) / 32) * 4;
            if (inicio + linha * h > bmp.Length)
                return null;
            // The palette follows the 14-byte file header and the DIB header, and each entry is 4
            // bytes in blue, green, red order.
            int paleta = 14 + dib;

            var pontos = new bool[w, h];
            for (int y = 0; y < h; y++)
            {
                // A negative height marks a top-down file; otherwise the last image row is stored
                // first, so row y is read from h-1-y.
                int p = inicio + (hBmp < 0 ? y : h - 1 - y) * linha;
                for (int x = 0; x < w; x++)
                {
                    int b, g, r;
                    if (bpp >= 24)
                    {
                        int q = p + x * (bpp / 8);
                        b = bmp[q]; g = bmp[q + 1]; r = bmp[q + 2];
                    }
                    else
                    {
                        int indice = bpp == 8 ? bmp[p + x]
                                   : bpp == 4 ? (bmp[p + x / 2] >> (x % 2 == 0 ? 4 : 0)) & 0x0F
                                   : (bmp[p + x / 8] >> (7 - x % 8)) & 1;
                        int q = paleta + indice * 4;
                        b = bmp[q]; g = bmp[q + 1]; r = bmp[q + 2];
                    }
                    // Weighted luminance below 128 counts as dark; pure red (255,0,0) gives
                    // 76245/1000 = 76, so it prints as a dot.
                    pontos[x, y] = (r * 299 + g * 587 + b * 114) / 1000 < 128;
                }
            }

            if (maxWidth <= 0 || w <= maxWidth)
            {
                largura = w;
                altura = h;
                return pontos;
            }
            largura = maxWidth;
            // Height keeps the aspect ratio and is never below one row: 600×300 scaled to 384
            // gives 300*384/600 = 192 rows.
            altura = Math.Max(1, h * maxWidth / w);
            var reduzido = new bool[largura, altura];
            // Nearest-neighbour sampling: each target dot takes the source dot at the proportional
            // position.
            for (int y = 0; y < altura; y++)
                for (int x = 0; x < largura; x++)
                    reduzido[x, y] = pontos[x * w / largura, y * h / altura];
            return reduzido;
        }
    }
}
