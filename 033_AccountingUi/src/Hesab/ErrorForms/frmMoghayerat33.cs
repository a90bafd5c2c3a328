using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using EntityCache.Business.Accounting;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// وجود بیش از یک انبارگردانی افتتاحیه یا اختتامیه
    /// </summary>
    public class frmMoghayerat33 : frmMoghayeratListBase
    {
        public frmMoghayerat33(string contextGuid, List<PrdAnbarGardaniReportBusiness> list, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 33]\r\n[وجود بیش از یک انبارگردانی افتتاحیه یا اختتامیه]", list, access)
        {
        }

        /// <summary>
        /// Opened without its rows (the data-check manager's list): the window runs the check itself.
        /// </summary>
        public frmMoghayerat33(string contextGuid, IMenuAccess access)
            : this(contextGuid, new List<PrdAnbarGardaniReportBusiness>(), access)
        {
            LoadRows(() => PrdAnbarGardaniBusiness.GetAllMoghayeratInTypeAsync(contextGuid));
        }
    }
}
