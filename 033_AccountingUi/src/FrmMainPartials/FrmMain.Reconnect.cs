/*
 * Reconnects to the host from a menu command and tells the user how it went. The handler awaits a
 * connection attempt for this form's context and then chooses one of three outcomes. An error
 * result goes to the shared result display. A status of OK gets a success box. Any other status
 * gets a failure box with the status and the login message. Exceptions are logged, not rethrown.
 */
using AccountingDal.Access;
using AccountingDal.Access.Accounting;

using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.LkService;

using FormCustom.LockService.Class;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.LkService;

using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.FrmMainPartials
{
    public partial class FrmMain : IMasterBaseForm
    {
        /// <summary>
        /// The handler is async void to fit the click event signature, so it has no caller that
        /// could observe a failure. The try/catch is what keeps exceptions from escaping onto the
        /// UI thread.
        /// </summary>
        private async void تجدیدارتباطToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var res = await AccountingUi.Setting.EntityCacheConfigCommon.ConnectAsync(this.ContextGuid);

                // HasError is checked first, so the OK test and the failure box only run for
                // results that came back without an error.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, Utilities.GetTranslate("خطا در ارتباط اینترنتی با هاست")).ConfigureAwait(true);
                }
                else if (res?.value?.Status == EnLoginResult.OK)
                {
                    MessageBox.Show(this, Utilities.GetTranslate("ارتباط با هاست با موفقیت برقرار شد"), Utilities.GetTranslate("پیغام سیستم"),
                                                     MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                                     MessageBoxDefaultButton.Button1,
                                                     MessageBoxOptions.RightAlign);

                }
                else
                {
                    // The failure text has three parts joined with CRLF: a fixed message, the
                    // translated display name of the status, and the host's login message.
                    MessageBox.Show(this, Utilities.GetTranslate("خطا در برقراری ارتباط با هاست") + "\r\n" +
                                                        Utilities.GetTranslate(Utilities.GetDisplay(res.value.Status)) + "\r\n" +
                                                       Utilities.GetTranslate(" " + res.value.LoginResultMessage), Utilities.GetTranslate("پیغام سیستم"),
                                                     MessageBoxButtons.OK, MessageBoxIcon.Hand,
                                                     MessageBoxDefaultButton.Button1,
                                                     MessageBoxOptions.RightAlign);

                }

            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
