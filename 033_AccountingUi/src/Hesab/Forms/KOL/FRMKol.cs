using AccountingUi.UC;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;

namespace AccountingUi.Hesab.Forms.KOL
{
    /// <summary>
    /// حساب کل: edits the given ledger account's code, name and description and saves it (sent to the server as well).
    /// </summary>
    public class FRMKol : CodeNameEditForm
    {
        public FRMKol(string contextGuid, KolBusiness kol) : base(contextGuid, "حساب کل")
        {
            if (kol == null) throw new ArgumentNullException(nameof(kol));
            Bind(kol.Code, kol.Name, kol.Description, (code, name, description) =>
            {
                kol.Code = (int)code;
                kol.Name = name;
                kol.Description = description;
                return kol.SaveAsync(EnSystem.Accounting, true, false, 1, default, Priority.Normal, true);
            });
        }
    }
}
