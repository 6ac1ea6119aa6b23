/*
 * Image printing commands: set the density, buffer an image within a maximum width and color, and
 * print from the buffer.
 */
namespace Vip.PrinterESCPOS.Interfaces.Printer
{
    public interface ICommandEmitter
    {
        byte[] SetImageDensity(bool isHiDPI);

        byte[] BufferImage(byte[] image, int maxWidth, int color = 1);

        byte[] WriteImageFromBuffer();

        byte[] PrintImage(byte[] image, bool isHiDPI, int maxWidth = -1, int color = 1);
    }
}
