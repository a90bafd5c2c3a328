using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using PacketParser.BusinessLayer.Models;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// عدم تطابق اسناد ابتدای دوره با دفتر چک
    /// </summary>
    public class frmMoghayerat29 : frmMoghayeratListBase
    {
        public frmMoghayerat29(string contextGuid, List<MoghayeratChequeAvalDoreModel> list)
            : base(contextGuid, "[مغایرت کد 29]\r\n[عدم تطابق اسناد ابتدای دوره با دفتر چک]", list, null)
        {
        }
    }
}
