using AccountingDal.Access.Interfaces;
using AccountingUi.Moghayerat.Moghayerat49;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت بین سند خرج چک و کاردکس چک
    /// </summary>
    public class frmMoghayerat49 : frmMoghayeratListBase
    {
        public frmMoghayerat49(string contextGuid, List<clsMoghayerat49> list, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 49]\r\n[مغایرت بین سند خرج چک و کاردکس چک]", list, access)
        {
        }
    }
}
