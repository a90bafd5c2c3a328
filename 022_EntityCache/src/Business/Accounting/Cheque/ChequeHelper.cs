using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EntityCache.Business.Accounting.Cheque
{
    /// <summary>
    /// Tests ChequeMOperationBusiness.FixDataAsync uses to find spending steps of a received cheque
    /// booked to a bank tafsil, where the tafsil of the cheque's reception belongs.
    /// </summary>
    public class ChequeHelper
    {
        /// <summary>Guids of the banks (their tafsils).</summary>
        public IEnumerable<Guid> bankGuidList { get; set; }

        /// <summary>A step out of the in-hand state whose credit side is a bank tafsil.</summary>
        public bool isCCMasrof(ChequeMOperationBusiness q) =>
            q != null && (q.OldState ?? ENUMCheck.None) == ENUMCheck.Mojod &&
            bankGuidList?.Contains(q.CreditTafsilGuid ?? Guid.Empty) == true;

        /// <summary>A step back into the in-hand state whose debit side is a bank tafsil.</summary>
        public bool isDDMasrof(ChequeMOperationBusiness q) =>
            q != null && q.NewState == ENUMCheck.Mojod &&
            bankGuidList?.Contains(q.DebitTafsilGuid ?? Guid.Empty) == true;
    }
}
