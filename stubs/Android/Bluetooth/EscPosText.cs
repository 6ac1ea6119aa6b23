// Stand-in for Android (Mono.Android): reads what an ESC/POS printer would print as text lines.
using System.Collections.Generic;
using System.Text;

namespace Android.Bluetooth
{
    /// <summary>
    /// Turns ESC/POS bytes into text lines: text in code page 850, control commands dropped,
    /// images shown as "[image WxH]" (dots), barcodes as "[barcode DATA]", QR codes as
    /// "[qrcode DATA]" and paper cuts as "[cut]". Bytes may arrive in pieces: a command cut
    /// short waits for the rest.
    /// </summary>
    sealed class EscPosText
    {
        const byte LF = 0x0A, CR = 0x0D, HT = 0x09, ESC = 0x1B, GS = 0x1D, FS = 0x1C, DLE = 0x10;

        static readonly string Cp850;

        static EscPosText()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var all = new byte[256];
            for (int i = 0; i < 256; i++) all[i] = (byte)i;
            Cp850 = Encoding.GetEncoding(850).GetString(all);
        }

        readonly List<byte> _pending = new List<byte>();
        readonly StringBuilder _line = new StringBuilder();
        string _qrData = "";

        /// <summary>Adds bytes; returns the lines they completed.</summary>
        public List<string> Feed(byte[] buffer, int offset, int count)
        {
            for (int k = 0; k < count; k++)
                _pending.Add(buffer[offset + k]);
            var lines = new List<string>();
            int used = Parse(lines);
            _pending.RemoveRange(0, used);
            return lines;
        }

        /// <summary>The connection closed: the unfinished line, if any.</summary>
        public List<string> Finish()
        {
            var lines = new List<string>();
            if (_line.Length > 0)
                EndLine(lines);
            _pending.Clear();
            return lines;
        }

        int At(int k) => k < _pending.Count ? _pending[k] : -1;

        void EndLine(List<string> lines)
        {
            lines.Add(_line.ToString().TrimEnd());
            _line.Clear();
        }

        void Marker(List<string> lines, string text)
        {
            if (_line.Length > 0)
                EndLine(lines);
            lines.Add(text);
        }

        string Ascii(int from, int count)
        {
            var sb = new StringBuilder();
            for (int k = from; k < from + count && k < _pending.Count; k++)
                sb.Append((char)_pending[k]);
            return sb.ToString();
        }

        /// <summary>Parses from the start; returns how many bytes were used.</summary>
        int Parse(List<string> lines)
        {
            int i = 0, n = _pending.Count;
            while (i < n)
            {
                byte c = _pending[i];
                int len;
                // A tab pads to the next multiple of 4 columns here, for example from column 6 to
                // column 8. ESC/POS printers by default set tab stops every 8 characters. CR and
                // the other control bytes are dropped instead of acted on.
                if (c == LF) { EndLine(lines); len = 1; }
                else if (c == HT) { _line.Append(' ', 4 - _line.Length % 4); len = 1; }
                else if (c == ESC) len = Esc(i, lines);
                else if (c == GS) len = Gs(i, lines);
                else if (c == FS) len = At(i + 1) < 0 ? -1 : At(i + 1) == 'p' ? 4 : At(i + 1) == 'C' ? 3 : 2;
                else if (c == DLE) len = At(i + 1) < 0 ? -1 : At(i + 1) == 0x14 ? 5 : 3;
                else if (c < 0x20 || c == 0x7F || c == CR) len = 1;
                else { _line.Append(Cp850[c]); len = 1; }

                if (len < 0 || i + len > n)
                    break;
                i += len;
            }
            return i;
        }

        int Esc(int i, List<string> lines)
        {
            int k = At(i + 1);
            switch (k)
            {
                case -1: return -1;
                case '@': case '2': case '4': case '5': case '<': return 2;
                case 'p': return 5;
                case '$': case '\\': case 'B': case 'c': return 4;
                case '*':
                    {
                        int m = At(i + 2), nL = At(i + 3), nH = At(i + 4);
                        if (nH < 0) return -1;
                        int width = nL + 256 * nH;
                        int total = 5 + (m <= 1 ? width : width * 3);
                        if (i + total <= _pending.Count)
                            Marker(lines, "[image " + width + "x" + (m <= 1 ? 8 : 24) + "]");
                        return total;
                    }
                // Any ESC command not listed is taken to be 3 bytes long, which fits only commands
                // with one parameter. ESC t, which selects the code page on a printer, is among
                // the dropped commands, so text is always read as code page 850.
                default: return 3;
            }
        }

        int Gs(int i, List<string> lines)
        {
            int k = At(i + 1);
            switch (k)
            {
                case -1: return -1;
                case 'V':
                    {
                        int m = At(i + 2);
                        if (m < 0) return -1;
                        int total = m >= 65 ? 4 : 3;
                        if (i + total <= _pending.Count) Marker(lines, "[cut]");
                        return total;
                    }
                case 'v':
                    {
                        if (At(i + 7) < 0) return -1;
                        int bytesWide = At(i + 4) + 256 * At(i + 5), high = At(i + 6) + 256 * At(i + 7);
                        int total = 8 + bytesWide * high;
                        if (i + total <= _pending.Count) Marker(lines, "[image " + bytesWide * 8 + "x" + high + "]");
                        return total;
                    }
                case '(':
                    {
                        if (At(i + 4) < 0) return -1;
                        int fn = At(i + 2), p = At(i + 3) + 256 * At(i + 4);
                        int total = 5 + p;
                        if (i + total > _pending.Count) return total;
                        if (fn == 'k' && At(i + 6) == 80) _qrData = Ascii(i + 8, p - 3);
                        else if (fn == 'k' && At(i + 6) == 81) Marker(lines, "[qrcode " + _qrData + "]");
                        else if (fn == 'L' && At(i + 6) == 112)
                            Marker(lines, "[image " + (At(i + 11) + 256 * At(i + 12)) + "x" + (At(i + 13) + 256 * At(i + 14)) + "]");
                        return total;
                    }
                case '8':
                    {
                        if (At(i + 6) < 0) return -1;
                        long p = At(i + 3) + 256L * At(i + 4) + 65536L * At(i + 5) + 16777216L * At(i + 6);
                        long total = 7 + p;
                        if (total > int.MaxValue) return -1;
                        if (i + total > _pending.Count) return (int)total;
                        if (At(i + 8) == 112)
                            Marker(lines, "[image " + (At(i + 13) + 256 * At(i + 14)) + "x" + (At(i + 15) + 256 * At(i + 16)) + "]");
                        return (int)total;
                    }
                case 'k':
                    {
                        int m = At(i + 2);
                        if (m < 0) return -1;
                        string data;
                        int total;
                        if (m <= 6)
                        {
                            int end = i + 3;
                            while (end < _pending.Count && _pending[end] != 0) end++;
                            if (end >= _pending.Count) return -1;
                            data = Ascii(i + 3, end - i - 3);
                            total = end - i + 1;
                        }
                        else
                        {
                            int len = At(i + 3);
                            if (len < 0) return -1;
                            total = 4 + len;
                            if (i + total > _pending.Count) return total;
                            data = Ascii(i + 4, len);
                            if (m == 73 && data.Length >= 2 && data[0] == '{') data = data.Substring(2);
                        }
                        Marker(lines, "[barcode " + data + "]");
                        return total;
                    }
                case '*':
                    {
                        if (At(i + 3) < 0) return -1;
                        return 4 + At(i + 2) * At(i + 3) * 8;
                    }
                case 'L': case 'W': case 'P': case '$': case '\\': return 4;
                default: return 3;
            }
        }
    }
}
