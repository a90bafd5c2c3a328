/*
 * Event handlers for the tafsil group edit form. They edit the shared _currentObject: they clear
 * the four back-sell moein links, set the group type from the radio buttons, pick a moein through
 * a modal dialog, and save. Every handler that refreshes the display first cancels the token
 * source held in _updateUiToken and replaces it, so a newer refresh can supersede an older one.
 * Saving can also add the new group to the current user's access lists, and the dialog closes with
 * OK only when nothing failed.
 */
using DevComponents.DotNetBar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PacketParser.BusinessLayer;
using EntityCache.Business.Accounting;
using DevComponents.DotNetBar.Controls;
using PacketParser.Access;
using Serilog;
using PacketParser.Entities;

namespace AccountingUi.Hesab.Forms.TafsilGroup
{
    public partial class frmTafsilGroupNew
    {

        /// <summary>
        /// Each of the four Delete handlers clears one back-sell moein link by storing Guid.Empty
        /// and blanking its text box. Failures are only logged, never shown to the user.
        /// </summary>
        private void btnMoein_VisitorBSell1_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabBackSell1 = Guid.Empty;
                txtMoein_VisitorBSell1.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void btnMoein_VisitorBSell2_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabBackSell2 = Guid.Empty;
                txtMoein_VisitorBSell2.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void btnMoein_VisitorBSell3_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabBackSell3 = Guid.Empty;
                txtMoein_VisitorBSell3.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void btnMoein_VisitorBSell4_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabBackSell4 = Guid.Empty;
                txtMoein_VisitorBSell4.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Releases the form's resources as soon as it closes, instead of leaving that to the
        /// caller.
        /// </summary>
        private void frmTafsilGroupNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private async void rbRelatedTafsilLevel_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Cancelling the previous source lets an UpdateUiAsync call still in progress
                // observe cancellation before the next one starts. The new source also cancels
                // itself after 60000 ms (60 seconds).
                _updateUiToken?.Cancel();
                _updateUiToken = new CancellationTokenSource(60000);
                var cancellationToken = _updateUiToken.Token;
                // Type is set only here: checked gives Related, unchecked gives Floating. The
                // floating handler below only refreshes the display.
                if (rbRelatedTafsilLevel.Checked)
                {
                    _currentObject.Type = EnTafsilGroupType.Related;
                }
                else
                {
                    _currentObject.Type = EnTafsilGroupType.Floating;
                }
                await UpdateUiAsync(cancellationToken);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void rbFloatingTafsilLevel_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Uses the same cancel-and-replace token pattern as above, but leaves Type
                // unchanged.
                _updateUiToken?.Cancel();
                _updateUiToken = new CancellationTokenSource(60000);
                var cancellationToken = _updateUiToken.Token;
                await UpdateUiAsync(cancellationToken);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTName_Enter(object sender, EventArgs e)
        {
            // Enter and Leave switch the name box between the focused and unfocused background
            // colours from the application settings.
            TXTName.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
        }

        private void TXTName_Leave(object sender, EventArgs e)
        {
            TXTName.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        private async void btn_sabt_OnClick(object sender, EventArgs e)
        {
            // The Enabled check, before try, blocks a second click while a save is running. Past
            // it, the finally block always re-enables the button and closes the dialog with OK
            // whenever no error was recorded.
            if (!btn_sabt.Enabled) return;
            // Collects the results of the group save and the optional user save. Its HasError
            // value decides which branch the finally block takes.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (btn_sabt.Enabled)
                {                   
                    // The button is disabled before the first await, so clicks arriving during the
                    // awaits stop at the early return above.
                    btn_sabt.Enabled = false;
                  
                    // The warning appears only for a new group and is awaited before SaveDataAsync
                    // runs.
                    if (_currentObject.ChangeStatus == EntityChangeSt.New)
                    {
                        await this.ShowWarningAsync(PacketParser.Utilities.GetTranslate("کاربر گرامی، ممکن است سایر کاربران به این گروه تفصیلی دسترسی نداشته باشند و بهینه است که دسترسی ها را مجدد مرور نمایید"), "هشدار");
                    }
                    res.AddReturnedValue(await SaveDataAsync());

                    ///افزودن دسترسی
                    if (!res.HasError)
                    {
                        // The new group's Guid is added only when the user's access already lists
                        // specific groups. For example, [A, B] becomes [A, B, new], while a null
                        // or empty list skips this step.
                        if (_currentObject.ChangeStatus == EntityChangeSt.New)
                        {
                            CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                            var UserAccess = await cashier.GetUserAccessAsync();
                            if (UserAccess.TafsilGroupGuid is not null && UserAccess.TafsilGroupGuid.Any())
                            {
                                var user =await cashier.GetUserAsync();
                                user.UserAccess.TafsilGroupGuid.Add(_currentObject.Guid);
                                // The just-list may be null and is created before the add.
                                user.UserAccess.TafsilGroupJustListGuid ??= new List<Guid>();
                                user.UserAccess.TafsilGroupJustListGuid.Add(_currentObject.Guid);
                                // An error from saving the user also lands in res, which keeps the
                                // dialog open.
                                res.AddReturnedValue(await user.SaveAsync(true, system));
                            }
                        }
                    }
                    // Returning inside try still runs the finally block, which closes the form on
                    // success.
                    return;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // Recording the exception in res makes the finally block display it instead of
                // closing the dialog.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The button is re-enabled on every path, including failures, so the user can
                // retry.
                btn_sabt.Enabled = true;
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private async void btnMoeinSearch_OnClick(object sender, EventArgs e)
        {
            try
            {
                _updateUiToken?.Cancel();
                _updateUiToken = new CancellationTokenSource(60000);
                var cancellationToken = _updateUiToken.Token;
                // The moein picker opens modally, and its selection is applied only when it
                // returns OK.
                var MoeinFrom = new FRMKolMoein(ContextGuid,true,"",false);
                if (MoeinFrom.ShowDialog() == DialogResult.OK)
                {
                    // The list is replaced by a one-element list holding the selected moein, which
                    // is also set on the object before the refresh.
                    lstMoeinguid = new List<Guid> { MoeinFrom.SelectedMoeinGuid };
                    _currentObject.SetMoeinGuid(MoeinFrom.SelectedMoeinGuid);
                    await UpdateUiAsync(cancellationToken);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
