/*
 * Reconnects to the host when a menu item is clicked, calling EntityCacheConfigCommon.ConnectAsync
 * with the form's ContextGuid and reporting the outcome in translated, right-aligned dialogs.
 */
using System;
using System.Windows.Forms;
using PacketParser.Entities;
using PacketParser.EventArgs;
using FormCustom;
using AccountingUi.Setting;
using PacketParser;
using System.Security.Policy;

namespace AccountingUi.FrmMainPartials
{
    public partial class FRMMain : AccountingBaseForm, IMasterBaseForm
    {
        /// <summary>
        /// This is async void because it is an event handler, so the try block must catch
        /// everything: no caller awaits it.
        /// </summary>
        private async void تجدیدارتباطToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var var = await EntityCacheConfigCommon.ConnectAsync(ContextGuid);
                // An error on the call itself is shown through the shared helper before any login
                // status is examined.
                if (var.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(var, "خطا در ارتباط اینترنتی با هاست".GetTranslate());

                }
                else
                {
                    // A result without an error can still carry a non-success login status, which
                    // gets an error box showing the status display text and LoginResultMessage.
                    if (var?.value?.Status == EnLoginResult.Success)
                        MessageBox.Show(this, "ارتباط با هاست با موفقیت برقرار شد".GetTranslate(), "پیغام سیستم".GetTranslate(), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    else
                        MessageBox.Show(this, ("خطا در برقراری ارتباط با هاست \r\n" + PacketParser.Utilities.GetDisplay(var.value.Status) + "\r\n " + var.value.LoginResultMessage).GetTranslate(), "پیغام سیستم".GetTranslate(), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so the user sees no dialog in that case.
                Serilog.Log.Error(ex, "");
            }
        }

    }
}
