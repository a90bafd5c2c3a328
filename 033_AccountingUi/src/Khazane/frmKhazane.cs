/*
 * Handles two grid actions on a treasury form: deleting the current row and opening a cheque print
 * dialog for it. Deletion collects validation and save errors in a ReturnedSaveFuncInfo, asks for
 * confirmation, and for ChequeM rows validates the payment and resets the linked received cheque's
 * status before disposing the row. Printing picks amount, date, payee name and national code from
 * the current row, depending on the master type and cheque kind, then shows FrmCheckStyleSelector
 * modally.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EntityCache.Business;
using FormCustom;
using Utilities = PacketParser.Utilities;
using PayamakUi;
using CheckPrint;
using Modem;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using System.Threading;
using EntityCache.Business.Accounting;
using Serilog;
using EntityCache.Cache;
using PacketParser.BusinessLayer;

namespace AccountingUi.Khazane
{
    public partial class frmKhazane : MessageSenderCacheBaseForm
    {
        private async void BTNDelete_OnClick(object? sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();
            // Holds every error from the steps below; the finally block reads it to choose between
            // showing the errors and refreshing the display.
            var rInfo = new ReturnedSaveFuncInfo();
            try
            {
                try
                {
                    DGrid.Focus();
                    // Acts only while the button is enabled and visible; otherwise nothing is
                    // deleted, but the finally block still refocuses the grid and refreshes the
                    // account display.
                    if (BTNDelete.Enabled && BTNDelete.Visible)
                    {
                        if (DGrid.RowCount != 0 && DGrid.CurrentRow != null)
                        {
                            // Returning inside the try still runs the finally block; with no error
                            // recorded, that means a refresh.
                            if (Current == null) return;

                            // A ChequeSh row whose payment has ChangeStatus Return is refused with
                            // a translated message. If KhazaneItem is not an
                            // IHasSanadStatusReport, the cast throws and the catch records the
                            // exception.
                            if (Current.Type == KhazaneType.ChequeSh && ((IHasSanadStatusReport)KhazaneItem).ChangeStatus == EntityChangeSt.Return)
                                rInfo.AddError(Utilities.GetTranslate("جهت ابطال چک به دفتر چک مراجعه نمایید"), memberName: nameof(BTNDelete_OnClick));
                            if (rInfo.HasError) return;

                            // No is the default button, so pressing Enter leaves the row in place.
                            if (MessageBox.Show(Utilities.GetTranslate("مایل به حذف سطر جاری هستید ؟"), Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                            {
                                // Validation must pass before the received cheque's status is
                                // changed. On an error, the return skips both the status change
                                // and Dispose.
                                if (Current.Type == KhazaneType.ChequeM)
                                {
                                    var p = (PardakhtCheckMBusiness)Current;
                                    rInfo.AddReturnedValue(await p.CheckValidationAsync(system, (PardakhtBusiness)KhazaneItem, true, CancellationToken.None));
                                    if (rInfo.HasError) return;
                                    // Puts the linked received cheque back to Mojod and flags the
                                    // form as changed.
                                    rInfo.AddReturnedValue(await ReceptionCheckBusiness.ChangeStatusAsync(ContextGuid, system, p?.GuidCheck ?? Guid.Empty, ENUMCheck.Mojod, 10, token: CancellationToken.None));
                                    IsFormContentsChanged = true;
                                }
                                // Reached for every confirmed deletion, after any ChequeM steps
                                // succeed.
                                Current.Dispose();
                            }
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Besides logging, the exception goes into rInfo so the finally block shows it
                    // to the user.
                    Log.Error(ex, "");
                    rInfo.AddReturnedValue(ex, memberName: nameof(BTNDelete_OnClick));
                }
            }
            finally
            {
                if (rInfo.HasError)
                {
                    // Shows the collected errors instead of refreshing, so a failed deletion
                    // leaves the display as it was.
                    await this.ShowReturnedSavedFuncInfoAsync(rInfo);
                }
                else
                {
                    DGrid.Focus();
                    await DisplayCurrentAccountAsync();
                }
            }

        }

        private async void CMACheckPint_Click(object? sender, EventArgs e)
        {
            try
            {
                if (CMACheckPint.Enabled && Current != null)
                {
                    // Pardakht masters take cheque details from their CheckSh or CheckM lists. Any
                    // other master handles only rows that are ReceptionCheckBusiness.
                    if (KhazaneItem.Type == EnKhazaneMaster.Pardakht)
                    {
                        var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, ucMoeinTafsil.GetTafsilGuid());
                        if (Current.Type == KhazaneType.ChequeSh)
                        {
                            // Single throws if no entry, or more than one, matches the row's Guid;
                            // the catch only logs it.
                            var check = ((PardakhtBusiness)KhazaneItem).CheckSh.Single(q => q.Guid == Current.Guid);
                            string? tafsilName = ucMoeinTafsil.TafsilMotefaregheName;
                            // Payee name comes from TafsilMotefaregheName, then the looked-up
                            // tafsil's name, then an empty string.
                            if (string.IsNullOrEmpty(tafsilName)) tafsilName = tafsil?.Name ?? "";
                            FrmCheckStyleSelector frm = new(ContextGuid, check.Price, check.DateSaresid, tafsilName,
                                check.SayadiNationalCode);
                            frm.ShowDialog(this);
                        }
                        else if (Current.Type == KhazaneType.ChequeM)
                        {
                            var c = ((PardakhtBusiness)KhazaneItem).CheckM.Single(q => q.Guid == Current.Guid);
                            // For ChequeM, price and date come from the received cheque fetched by
                            // GuidCheck; the name and national code come from the CheckM entry.
                            var check = await ReceptionCheckBusiness.GetAsync(ContextGuid, c.GuidCheck);
                            string? tafsilName = c.SayadiName;
                            if (string.IsNullOrEmpty(tafsilName)) tafsilName = tafsil?.Name ?? "";
                            FrmCheckStyleSelector frm = new(ContextGuid, check.Price, check.Date, tafsilName,
                                c.SayadiNationalCode);
                            frm.ShowDialog(this);
                        }
                    }
                    else
                    {
                        PacketParser.Settings.Accounting.AccGlobalSettings GlobalSettings =
                            await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                        var item = Current;
                        if (item is ReceptionCheckBusiness r)
                        {
                            var cc = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                            // Name precedence is SayadiName, then the current cashier's DarVajhe
                            // setting, then the company title. If all three are empty, the name
                            // stays as SayadiName was.
                            string? Name_ = r.SayadiName;
                            if (string.IsNullOrEmpty(Name_) && !string.IsNullOrEmpty(cc.Settings.Checks.DarVajhe))
                                Name_ = cc.Settings.Checks.DarVajhe;
                            if (string.IsNullOrEmpty(Name_) && !string.IsNullOrEmpty(GlobalSettings.CompanyInfo.CompanyTitle))
                            {
                                Name_ = GlobalSettings.CompanyInfo.CompanyTitle;
                            }
                            FrmCheckStyleSelector frm =
                                new(ContextGuid, r.Price, r.Date, Name_, r.SayadiNationalCode);
                            FormCustom.Utilities.CheckVisibility(this, nameof(CMACheckPint_Click));

                            frm.ShowDialog(this);
                            frm.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here are only logged, so the user sees no message and no dialog opens.
                Log.Error(ex, "");
            }
        }
    }
}
