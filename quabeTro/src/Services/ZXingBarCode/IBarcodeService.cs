/*
 * Declares turning text into a Stream, with width 300 and height 130 by default.
 */
using System.IO;

namespace quabeTro.Services.ZXingBarCode
{
    public interface IBarcodeService
    {
        Stream ConvertImageStream(string text, int width = 300, int height = 130);
    }
}
