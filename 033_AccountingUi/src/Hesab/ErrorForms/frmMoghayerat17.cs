using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// سند هزینه با معین های سود و زیانی
    /// </summary>
    public class frmMoghayerat17 : frmMoghayeratListBase
    {
        public frmMoghayerat17(string contextGuid, List<clsMoghayerat17> list)
            : base(contextGuid, "[مغایرت کد 17]\r\n[سند هزینه با معین های سود و زیانی]", list)
        {
        }
    }
}
