/*
 * Holds the ASCII ESC and GS bytes that start ESC/POS printer commands.
 */
namespace quabeTro.PrinterBT.Enums
{
    public static class Cmd
    {
        public static readonly byte ESC = 0x1B;
        public static readonly byte GS = 0x1D;
    }
}
