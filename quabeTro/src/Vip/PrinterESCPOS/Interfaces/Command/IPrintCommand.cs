namespace Vip.PrinterESCPOS.Interfaces.Command
{
    /// <summary>
    /// One printer command set: column counts of the three text widths and the builders that return
    /// the command bytes of each group.
    /// </summary>
    internal interface IPrintCommand
    {
        int ColsNomal { get; }
        int ColsCondensed { get; }
        int ColsExpanded { get; }

        IInitializePrint InitializePrint { get; }
        IFontMode FontMode { get; }
        IFontWidth FontWidth { get; }
        IAlignment Alignment { get; }
        IPaperCut PaperCut { get; }
        IDrawer Drawer { get; }
        IQrCode QrCodePrint { get; }
        IBarCode BarCode { get; }
    }
}
