using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using EntityCache.Business;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت تعداد ویژگی تنوع کالا با کالای مرجع
    /// </summary>
    public class frmMoghayerat45 : frmMoghayeratListBase
    {
        public frmMoghayerat45(string contextGuid, List<ProductCompactBusiness> list)
            : base(contextGuid, "[مغایرت کد 45]\r\n[مغایرت تعداد ویژگی تنوع کالا با کالای مرجع]", list, null)
        {
        }
    }
}
