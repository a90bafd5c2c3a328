using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// لیست چک هایی که شماره سند آنها با عملیات همخوانی ندارد
    /// </summary>
    public class frmMoghayerat25 : frmMoghayeratListBase
    {
        public frmMoghayerat25(string contextGuid, List<clsMoghayerat25> list)
            : base(contextGuid, "[مغایرت کد 25]\r\n[لیست چک هایی که شماره سند آنها با عملیات همخوانی ندارد]", list, null)
        {
        }
    }
}
