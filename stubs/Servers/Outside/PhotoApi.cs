// Stand-in for the app's backend and outside services (not reachable here): the photo API
// (photo-api.example/api/Foto and parking-api.example/api/Foto): request Interface_App_WebAPI
// {IMAGEM, PARAMETROS_EPSON, LARGURA, ALTURA, USA_ALPR, ...}; answer the same type with
// BIN_EPSON_API, the picture as a 1-bit ESC/POS raster (GS v 0) made with SkiaSharp, and
// CHECKSUM_EPSON = (sum of its bytes) & 0xFF. Flags read from PARAMETROS_EPSON: -58mm / -80mm
// (paper of 384 / 576 dots), -b<N> (the last one: brightness in percent, larger is lighter),
// -errdiff (error diffusion, else a plain threshold), -center (centred on the paper); the picture
// is scaled to fit LARGURA x ALTURA dots. Plate recognition is not rebuilt: no plate is ever read
// (USA_ALPR comes back 0 with ALPR_ERRO_API), so the app takes its no-plate path.
using System.Globalization;
using System.Text.Json.Nodes;
using SkiaSharp;

namespace Servers.Outside;

public static class PhotoApi
{
    public static void Map(Router rt, Store s)
    {
        rt.Add("photo-api.example", "api/Foto", Foto);
        rt.Add(Backend.Crud.ParkingApi, "api/Foto", Foto);
    }

    static object Foto(Req r)
    {
        var resp = J.Clone(r.Obj);
        resp["IMAGEM"] = null;
        bool alpr = J.Int(r.Obj, "USA_ALPR") == 1;
        resp["USA_ALPR"] = 0;
        if (alpr) resp["ALPR_ERRO_API"] = "placa não identificada";
        byte[] foto;
        try { foto = Convert.FromBase64String(J.Str(r.Obj, "IMAGEM") ?? ""); }
        catch (FormatException) { foto = Array.Empty<byte>(); }
        using var bitmap = SKBitmap.Decode(foto);
        if (bitmap == null)
        {
            resp["EPSON_ERRO_API"] = "imagem inválida";
            return new Reply(400, resp.ToJsonString());
        }
        var raster = Raster(bitmap, J.Str(r.Obj, "PARAMETROS_EPSON") ?? "", J.Int(r.Obj, "LARGURA"), J.Int(r.Obj, "ALTURA"));
        resp["BIN_EPSON_API"] = Convert.ToBase64String(raster);
        resp["CHECKSUM_EPSON"] = raster.Sum(b => b) & 0xFF;
        return resp;
    }

    static byte[] Raster(SKBitmap foto, string parametros, int largura, int altura)
    {
        var flags = parametros.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int papel = flags.Contains("-80mm") ? 576 : 384;
        int brilho = 100;
        foreach (var f in flags)
            if (f.StartsWith("-b") && int.TryParse(f[2..], NumberStyles.None, CultureInfo.InvariantCulture, out int b)) brilho = b;
        double escala = Math.Min(Math.Min(largura > 0 ? largura : papel, papel) / (double)foto.Width, (altura > 0 ? altura : foto.Height) / (double)foto.Height);
        int w = Math.Max(1, (int)(foto.Width * escala)), h = Math.Max(1, (int)(foto.Height * escala));
        using var menor = foto.Resize(new SKImageInfo(w, h, SKColorType.Rgba8888), new SKSamplingOptions(SKFilterMode.Linear));

        var cinza = new double[w * h];
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
            {
                var c = menor.GetPixel(x, y);
                double l = (0.299 * c.Red + 0.587 * c.Green + 0.114 * c.Blue) * brilho / 100.0;
                cinza[y * w + x] = 255 - (255 - l) * c.Alpha / 255.0;
            }

        int bytesLinha = papel / 8, margem = flags.Contains("-center") ? (papel - w) / 2 : 0;
        bool difusao = flags.Contains("-errdiff");
        var dados = new byte[bytesLinha * h];
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++)
            {
                double v = cinza[y * w + x];
                bool preto = v < 128;
                if (preto) dados[y * bytesLinha + (margem + x) / 8] |= (byte)(0x80 >> ((margem + x) % 8));
                if (!difusao) continue;
                // Floyd-Steinberg
                double erro = v - (preto ? 0 : 255);
                if (x + 1 < w) cinza[y * w + x + 1] += erro * 7 / 16;
                if (y + 1 < h)
                {
                    if (x > 0) cinza[(y + 1) * w + x - 1] += erro * 3 / 16;
                    cinza[(y + 1) * w + x] += erro * 5 / 16;
                    if (x + 1 < w) cinza[(y + 1) * w + x + 1] += erro / 16;
                }
            }
        // GS v 0 m xL xH yL yH d1...dk, then a line feed.
        var saida = new List<byte> { 0x1D, (byte)'v', (byte)'0', 0, (byte)(bytesLinha % 256), (byte)(bytesLinha / 256), (byte)(h % 256), (byte)(h / 256) };
        saida.AddRange(dados);
        saida.Add(0x0A);
        return saida.ToArray();
    }
}
