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

        /// <summary>
        /// Opened without its rows (the data-check manager's list): the window runs the check itself.
        /// </summary>
        public frmMoghayerat29(string contextGuid, IMenuAccess access)
            : this(contextGuid, new List<MoghayeratChequeAvalDoreModel>())
        {
            Access = access;
            LoadRows(() => EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness.GetAllAvalDoreMoghyerat(contextGuid));
        }
    }
}
