/*
 * Two-state switch that the font-mode commands take to turn a style on or off.
 */
namespace Vip.PrinterESCPOS.Enums
{
    public enum PrinterModeState
    {
        On,
        Off,
    }
}
