using AccountingUi.UC;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;

namespace AccountingUi.Hesab.Forms.Tafsil
{
    /// <summary>
    /// حساب تفصیلی: edits the given detail account's code, name and description and saves it.
    /// </summary>
    public class FrmTafsil : CodeNameEditForm
    {
        public FrmTafsil(string contextGuid, TafsilBusiness tafsil) : base(contextGuid, "حساب تفصیلی")
        {
            if (tafsil == null) throw new ArgumentNullException(nameof(tafsil));
            Bind(tafsil.Code, tafsil.Name, tafsil.Description, (code, name, description) =>
            {
                tafsil.Code = code;
                tafsil.Name = name;
                tafsil.Description = description;
                return tafsil.SaveAsync(EnSystem.Accounting);
            });
        }
    }
}
