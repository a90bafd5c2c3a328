using System;
using AccountingDal.Access.Interfaces;
using PacketParser.Entities;

namespace AccountingUi.Report.Sorthaye_Mali
{
    /// <summary>
    /// The tafsil ledger (دفتر تفصیل), as the moein ledger shows moeins: the voucher lines of the tafsils between two
    /// codes (0: all) between two dates, each tafsil's lines in date order with its balance after each line.
    /// </summary>
    public class DaftarTafsil : DaftarMoein
    {
        public DaftarTafsil(string contextGuid, DateTime? date1, DateTime? date2, long code1, long code2, IMenuAccess access)
            : base(contextGuid, ENHesabLevel.Tafsil, "دفتر تفصیل", date1, date2, code1, code2, null, null, access)
        {
        }
    }
}
