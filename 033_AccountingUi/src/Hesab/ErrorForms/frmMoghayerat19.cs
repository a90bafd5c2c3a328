using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت بین اشخاص و حساب های تفصیلی
    /// </summary>
    public class frmMoghayerat19 : frmMoghayeratListBase
    {
        public frmMoghayerat19(string contextGuid, List<clsMoghayerat19> list)
            : base(contextGuid, "[مغایرت کد 19]\r\n[مغایرت بین اشخاص و حساب های تفصیلی]", list)
        {
        }
    }
}
