/*
 * Lists the rows of check 21, which this window fetches itself when it loads instead of taking
 * them from its caller.
 */
using AccountingDal.Access.Interfaces;
using AccountingDal.Fendador;
using Serilog;
using System;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت بین اسناد صادر شده و برگه های موجود
    /// </summary>
    public class frmMoghayerat21 : frmMoghayeratListBase
    {
        /// <summary>
        /// The base gets null rows; OnLoad fills them in later.
        /// </summary>
        public frmMoghayerat21(string contextGuid, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 21]\r\n[مغایرت بین اسناد صادر شده و برگه های موجود]", null, access)
        {
        }

        /// <summary>
        /// Failures are logged here because no caller can await this async void method.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            // The base load runs first, before the query is awaited.
            base.OnLoad(e);
            try
            {
                SetRows(await clsMoghayerat21.GetAllAsync(ContextGuid));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
