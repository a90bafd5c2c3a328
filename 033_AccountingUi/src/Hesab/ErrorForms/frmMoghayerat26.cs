using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// عدم تطابق بین اقلام سند حسابداری و اسناد
    /// </summary>
    public class frmMoghayerat26 : frmMoghayeratListBase
    {
        public frmMoghayerat26(string contextGuid, clsMoghayerat26 counts)
            : base(contextGuid, "[مغایرت کد 26]\r\n[عدم تطابق بین اقلام سند حسابداری و اسناد]", new List<clsMoghayerat26> { counts }, null)
        {
        }
    }
}
