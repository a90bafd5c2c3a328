/*
 * Declares ENRS, the response codes that PosToPcManager.ProcessResult compares Result against;
 * Other (1000) is not checked there.
 */
using System.Windows.Forms;
using System.IO.Ports;
using PacketParser;
using Serilog;

namespace Pos2PC
{
    public enum ENRS
    {
        OK = 00,
        Transaction_NaMotabar = 12,
        AdameBargharariErtebat_Markaz = 50,
        AdameMojoodi = 51,
        CartDateExpire = 54,
        PassInCorrect = 55,
        CartNamotabar = 56,
        PayaneGheyreMojaz = 58,
        TransactionPriceBig = 61,
        ErrorPassReapetedTooMany = 65,
        Canceled = 99,
        Other = 1000,
    }
}
