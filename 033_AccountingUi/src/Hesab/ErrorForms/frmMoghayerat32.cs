using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// اسنادی که در گردش لحاظ نشده
    /// </summary>
    public class frmMoghayerat32 : frmMoghayeratListBase
    {
        public frmMoghayerat32(string contextGuid, List<clsMoghayerat32> list)
            : base(contextGuid, "[مغایرت کد 32]\r\n[اسنادی که در گردش لحاظ نشده]", list, null)
        {
            SetFix<clsMoghayerat32>(row => row.RemoveAsync(contextGuid));
        }
    }
}
