/*
 * Holds the single command bytes '(', '8' and 'L' for building printer image commands.
 */
namespace quabeTro.PrinterBT.Enums
{
    public static class Images
    {
        public static readonly byte ImageCmdParen = 0x28;
        public static readonly byte ImageCmd8 = 0x38;
        public static readonly byte ImageCmdL = 0x4c;
    }
}
