using AccountingDal.Access.Interfaces;
using AccountingUi.Moghayerat.Moghayerat48;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت بین شماره برگه و رنج شماره های وضعیت
    /// </summary>
    public class frmMoghayerat48 : frmMoghayeratListBase
    {
        public frmMoghayerat48(string contextGuid, List<clsMoghayerat48> list, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 48]\r\n[مغایرت بین شماره برگه و رنج شماره های وضعیت]", list, access)
        {
        }
    }
}
