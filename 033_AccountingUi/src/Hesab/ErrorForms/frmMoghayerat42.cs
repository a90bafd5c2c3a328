using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت بین سند خرج چک و کاردکس چک
    /// </summary>
    public class frmMoghayerat42 : frmMoghayeratListBase
    {
        public frmMoghayerat42(string contextGuid, List<clsMoghayerat42> list)
            : base(contextGuid, "[مغایرت کد 42]\r\n[مغایرت بین سند خرج چک و کاردکس چک]", list, null)
        {
        }
    }
}
