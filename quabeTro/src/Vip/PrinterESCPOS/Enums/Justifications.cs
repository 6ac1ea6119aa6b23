/*
 * Internal enum of text alignment choices: left, right and center.
 */
namespace Vip.PrinterESCPOS.Enums
{
    internal enum Justifications
    {
        Left,
        Right,
        Center,
    }
}
