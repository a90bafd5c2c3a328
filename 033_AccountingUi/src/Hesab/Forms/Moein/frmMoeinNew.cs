using AccountingUi.UC;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;

namespace AccountingUi.Hesab.Forms.Moein
{
    /// <summary>
    /// حساب معین: edits the given subsidiary account's code, name and description and saves it.
    /// </summary>
    public class frmMoeinNew : CodeNameEditForm
    {
        public frmMoeinNew(string contextGuid, MoeinBusiness moein) : base(contextGuid, "حساب معین")
        {
            if (moein == null) throw new ArgumentNullException(nameof(moein));
            Bind(moein.Code, moein.Name, moein.Description, (code, name, description) =>
            {
                moein.Code = code;
                moein.Name = name;
                moein.Description = description;
                return moein.SaveAsync(EnSystem.Accounting);
            });
        }
    }
}
