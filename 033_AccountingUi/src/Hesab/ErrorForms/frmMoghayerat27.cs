using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// اسناد دریافتنی که قبل از سررسید چک وصول شده اند
    /// </summary>
    public class frmMoghayerat27 : frmMoghayeratListBase
    {
        public frmMoghayerat27(string contextGuid, List<clsMoghayerat27> list)
            : base(contextGuid, "[مغایرت کد 27]\r\n[اسناد دریافتنی که قبل از سررسید چک وصول شده اند]", list, null)
        {
            SetFix<clsMoghayerat27>(row => row.UpdateAsync());
        }

        /// <summary>
        /// Opened without its rows (the data-check manager's list): the window runs the check itself.
        /// </summary>
        public frmMoghayerat27(string contextGuid, IMenuAccess access)
            : this(contextGuid, new List<clsMoghayerat27>())
        {
            Access = access;
            LoadRows(() => clsMoghayerat27.GetAllAsync(contextGuid));
        }
    }
}
