/*
 * Command bytes for a full or a partial paper cut.
 */
namespace Vip.PrinterESCPOS.Interfaces.Command
{
    internal interface IPaperCut
    {
        byte[] Full();

        byte[] Partial();
    }
}
