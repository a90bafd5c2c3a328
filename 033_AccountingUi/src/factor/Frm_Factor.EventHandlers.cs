/*
 * Handles the invoice form's button, menu, key and text-box events. Each handler turns a user
 * action into a change of the shared _order, a move of focus in the product grid DGrid, or a
 * dialog opened over this form. Every try block routes exceptions to WebErrorLog instead of
 * letting them escape the UI event, and many handlers wrap their work in a JaegerMonitor scope
 * named after the handler. Amount and percent text boxes come in pairs whose TextChanged handlers
 * check which box has focus, so only the box the user is typing in writes into _order. The
 * installment, cheque and new-invoice flows first read the current cashier's user access and
 * return silently when the permission is off.
 */
using AccountingDal.Services;
using AccountingUi.Assistance;
using AccountingUi.Attachment;
using AccountingUi.BarCode;
using AccountingUi.CashierLog;
using AccountingUi.Factor.UC;
using AccountingUi.Report.UC;
using AccountingUi.ShortCut;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Global;
using FormCustom;
using FormCustom.CacheControls.ExDataGridView;
using FormCustom.CurrencyTextBox;
using FormCustom.Utility;
using PacketParser;
using PacketParser.BaseTypes;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Records;
using PacketParser.Records.Accounting;
using PacketParser.Records.Aghsat;
using PacketParser.Records.Clearance;
using PacketParser.Records.Product;
using PacketParser.Services;
using PacketParser.Settings.Accounting;
using PayamakUi;
using Stimulsoft.Report;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.factor
{
    public partial class Frm_Factor : MessageSenderCacheBaseForm
    {
        private void BTNKalaCustomer_SpecialProduct_Click(object sender, EventArgs e)
        {
            try
            {
                // The report is per product, so it needs a current row with a real product; with
                // no row or an empty product Guid, the user is told and a new row is started for
                // them through the add-row button.
                if (DGrid.Current == null || DGrid.Current.ProductGuid == Guid.Empty)
                {
                    MessageBox.Show(this, "هیچ سطری انتخاب نشده ، ابتدا یک سطر به فاکتور اضافه کنید سپس گزارش تهیه کنید .".GetTranslate(), "خطا".GetTranslate(), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    BTNAddNewRow.PerformClick();
                    return;
                }
                // The Kardex filter narrows by the invoice's party (tafsil) and the current row's
                // product, while the date range spans UCDate's min to max and the unit price
                // bounds are set very wide.
                KardexFilter filter = new KardexFilter()
                {
                    TafsilGuid = _order.GetTafsilGuid(),
                    Date1 = Report.UC.UCDate.MinDate,
                    Date2 = UCDate.MaxDate,
                    UnitPrice1 = -99999999999999,
                    UnitPrice2 = +999999999999999,
                    PrdGuid = DGrid.Current.ProductGuid,
                };

                // ShowDialog does not dispose a WinForms form on close, so the report form is
                // disposed explicitly once the modal call returns.
                Products.Report.FRMKalaMoshtarit FRM_KalaMoshtarit = new Products.Report.FRMKalaMoshtarit(this.ContextGuid, filter, null,Access);
                // The same CheckVisibility call, keyed by the handler's name, precedes each dialog
                // opened in this file.
                this.CheckVisibility(nameof(BTNKalaCustomer_SpecialProduct_Click));
                FRM_KalaMoshtarit.ShowDialog(this);
                FRM_KalaMoshtarit.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private void TXTVisitor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Keyboard navigation out of the visitor box: Return and Left move to the party
                // selector, Down moves to the grid, and Escape clears the visitor text before
                // moving to the selector.
                switch (e.KeyCode)
                {
                    case Keys.Return: ucTafsilSelecteor.Focus(); break;
                    case Keys.Escape:
                        {
                            // Marking Escape handled keeps the key from being processed further
                            // once the box has been cleared.
                            e.Handled = true;
                            TXTVisitor.Text = "";
                            ucTafsilSelecteor.Focus();
                            break;
                        }
                    case Keys.Left: ucTafsilSelecteor.Focus(); break;
                    case Keys.Down: DGrid.Focus(); break;
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private void TXTVisitor_Enter(object sender, EventArgs e)
        {
            try
            {
                // The box is highlighted and fully selected on entry so that typing replaces the
                // old visitor text.
                TXTVisitor.BackColor = Color.Yellow;
                TXTVisitor.SelectAll();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void TXTSanadNO_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Only a focused box means the user is typing; text set by code leaves SanadNo
                // alone. Non-digits are removed before parsing with 0 as the fallback, e.g.
                // "A12-3" becomes "123" and gives 123, while "" gives 0.
                if (TXTSanadNO.Focused)
                {
                    _order.SanadNo = PacketParser.Utilities.ParseToInt(PacketParser.Text.RemoveNoNumbers(this.TXTSanadNO.Text), 0);
                    // Records that the document number came from the user rather than from the
                    // system.
                    _userChangedSanadNo = true;
                }
            }
            catch (Exception ex)
            {

                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                // In finally, so the form counts as changed even when the box was not focused or
                // the parse threw.
                IsFormContentsChanged = true;
            }
        }

        private async void BTNAddFactor_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(nameof(BTNAddFactor_Click));
            try
            {
                // Attachments are refused for a document whose total is zero or negative.
                if (_order.TotalSum <= 0)
                {
                    await this.ShowErrorAsync("امکان ثبت پیوست به سند بدون مبلغ وجود ندارد".GetTranslate(), "خطا");
                    return;
                }
                var frm = new frmLinkedAttachments(ContextGuid, Access, _order);
                this.CheckVisibility(nameof(BTNAddFactor_Click));
                await frm.ShowAsync(this);
                DGrid.Focus();
                // After the attachment dialog closes, the side panels are refreshed by document
                // type: DeleteAmani and DeleteSell refresh reception, Sell and BankTransfer
                // refresh payment, and any other type gets no refresh.
                switch (_order.FactorType)
                {
                    case Document.DeleteAmani:
                    case Document.DeleteSell:

                        await EnableReceptionAsync();
                        await DisplayCustomerLablesAsync(default, refreshNamayande: true);
                        await RefreshReceptionAsync();
                        break;
                    case Document.Sell:
                    case Document.BankTransfer:
                        await EnablePardakhtAsync();
                        await DisplayCustomerLablesAsync(default, refreshNamayande: true);
                        await RefreshPardakhtAsync();
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private async void BTNGhest_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(nameof(BTNGhest_Click));
            try
            {
                var cashierInfo = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashierInfo.GetUserAsync();

                // Without the installment permission the click does nothing and shows no message.
                if (!user.UserAccess.Sell.Sell_GhestBandi) return;
                AghsatMGroupRecord info;
                // An installment group already linked to this order is opened for viewing instead
                // of creating a second one.
                if (_order.AghsatGuid != null && _order.AghsatGuid != Guid.Empty)
                {
                    await new AccountingUi.Aghsat.AghsatM.frmInstallmentDialog(ContextGuid, _order.AghsatGuid.Value, Access).ShowAsync(this);
                    return;
                }
                // The remaining balance is parsed with the configured digits after the point;
                // unparsable text falls back to 0, so it stops here as well.
                if (TXTMandeSum.Text.ParseToDecimal(0, Cache.MultiLanguageConfig.DigitAfterPoint) <= 0)
                {
                    this.ShowError("هیچ مانده ای جهت قسط بندی وجود ندارد".GetTranslate(), "خطا");
                    return;
                }
                // The new group is seeded with the remaining balance, the invoice's party and the
                // order's short description.
                info = new AghsatMGroupRecord
                {
                    Price = TXTMandeSum.Text.ParseToDecimal(0, Cache.MultiLanguageConfig.DigitAfterPoint),
                    TafsilGuid = this._order.TafsilGuid,
                    Description = await _order.GetShortDescriptionAsync(system)
                };
                var frm = new AccountingUi.Aghsat.AghsatM.frmInstallmentGroup(ContextGuid, info, Access, true);
                this.CheckVisibility(nameof(BTNGhest_Click));
                // Only an OK result links the created group to the order through its GuidGroup.
                if (await frm.ShowAsync(this) != DialogResult.OK) return;
                _order.AghsatGuid = frm.GuidGroup;

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                // Being in finally, ClearInstallment runs on every exit from this handler,
                // including both early returns, a cancelled dialog and the path that has just
                // stored AghsatGuid.
                _order.ClearInstallment();
            }
        }
        private async void BTNCheckDarRah_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(nameof(BTNCheckDarRah_Click));
            try
            {
                var cashierInfo = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashierInfo.GetUserAsync();

                // The cheque dialog needs its own permission and receives the order together with
                // the current remaining balance.
                if (!user.UserAccess.Sell.Sell_CheckAghsat) return;
                var frm = new Sell.FrmCheckGest(ContextGuid, _order, TXTMandeSum.Value);
                this.CheckVisibility(nameof(BTNCheckDarRah_Click));
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void BTNNewFactor_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(nameof(BTNNewFactor_Click));
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashier.GetUserAsync();

                // Opening a new invoice requires the insert permission.
                if (!user.UserAccess.Sell.Sell_Insert) return;
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                var sourceEntity = EntityCache.ClsCache.GetCache(ContextGuid).Source;

                // The new order is generated before the user is asked anything, using the same
                // document type and party as this invoice.
                var order = await OrderBusiness.GenerateNewWithDefaultsAsync(
                    ContextGuid,
                    system,
                    _order.FactorType,
                    sourceEntity,
                   _order.TafsilGuid);
                // The save prompt appears only when the setting enables dialog windows and
                // something on this form has changed; its default button is Cancel.
                if (setting.Others.ShowDialogWindow.ShowDialogWindows && IsFormContentsChanged)
                {
                    switch (MessageBox.Show(this, "مایل به اعمال تغییرات هستید ؟".GetTranslate(), "پیغام سیستم".GetTranslate(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign))
                    {
                        // Save, then close this form, then open the new invoice modally. Closing
                        // may dispose this form, so it is not the new invoice's owner.
                        case DialogResult.Yes:
                            BTNSave.PerformClick();
                            DialogResult = DialogResult.OK;
                            Close();
                            var newFrm = new Frm_Factor(cashier, ContextGuid, order, Access);
                            newFrm.ShowDialog();
                            return;
                        // No closes this form without saving and leaves the new order unopened.
                        case DialogResult.No:
                            Close();
                            DialogResult = DialogResult.Cancel;
                            return;
                        // Cancel keeps this form open and discards the generated order.
                        case DialogResult.Cancel:
                            return;
                    }
                }
                else
                {

                    // With no prompt, the new invoice opens modeless, owned by this form, with its
                    // own taskbar entry, and this form stays open.
                    Form newfrm = new Frm_Factor(cashier, ContextGuid, order, Access);
                    newfrm.ShowInTaskbar = true;
                    newfrm.Show(this);
                }
            }
            catch (Exception ex)
            {

                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void BTNInc1_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(nameof(BTNInc1_Click));
            try
            {
                // The guard stops the increment when the button is disabled or hidden.
                if (!BTNInc1.Enabled || !BTNInc1.Visible) return;
                // Row quantity changes are ignored while the barcode input is in its
                // Input2thOrLater stage, and the barcode input is reset after each change.
                if (_BarCode.Status == Input.InputStatus.Input2thOrLater) return;
                await DGrid.IncAsync(1);
                _BarCode.Reset();
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void BTNInc10_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(nameof(BTNInc10_Click));
            try
            {
                if (!BTNInc10.Enabled || !BTNInc10.Visible) return;
                // Unlike the single-step buttons, the step of 10 does not check or reset the
                // barcode input.
                await DGrid.IncAsync(10);
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void BTNDec10_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(nameof(BTNDec10_Click));
            try
            {
                if (!BTNDec10.Enabled || !BTNDec10.Enabled) return;
                // A negative step through the same IncAsync call lowers the quantity by 10.
                await DGrid.IncAsync(-10);
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void BTNDec1_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(nameof(BTNDec1_Click));
            try
            {
                if (!BTNDec1.Enabled || !BTNDec1.Enabled) return;
                if (_BarCode.Status == Input.InputStatus.Input2thOrLater) return;
                await DGrid.IncAsync(-1);
                _BarCode.Reset();
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }



        private void TXTHamlAndHazine_Percent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Percent edits are taken only while the percent box has focus; the order then
                // derives the freight amount, which is written back to the amount box.
                if (!TXTHamlAndHazine_Percent.Focused) return;
                _order.KerayePercentString = TXTHamlAndHazine_Percent.Text;
                TXTHamlAndHazine.Text = _order.KerayeString;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void Txt_SellerFactorNO_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Return looks up the seller's orders for the typed number.
                if (e.KeyCode != Keys.Return) return;
                await ShowSellerOrdersAsync();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void BTNAddNewServiceRow_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                // The grid gets focus first so the new row is added to a focused grid.
                await DGrid.AddCurrentRowAsync(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void FRM_Factor_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Temporary saved copies of this order are removed on a background task that is
                // not awaited, so closing is not blocked and failures there do not reach this
                // catch.
                if (_order != null) Task.Run(() => SaveTempBusiness.RemoveRangeAsync(ContextGuid, _order.Guid, _order.FactorType));
                this.Dispose(true);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void TSSabeghe_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(nameof(TSSabeghe_Click));
            try
            {
                // The history view is filtered to this document by its Guid and the log type
                // derived from the order.
                var f = new CashierLogFilter
                {
                    SanadGuid = _order.Guid,
                    SanadType = _order.GetLogType()
                };
                var frm = new FRMLogMain(ContextGuid, f, Access);
                this.CheckVisibility(nameof(TSSabeghe_Click));
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void BtnCancel_ButtonClick(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void BtnSood_ButtonClick(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(nameof(BtnSood_ButtonClick));
            try
            {
                DGrid.Focus();
                // Focus returns to the grid even when the profit button is disabled or hidden; the
                // profit form opens modeless, owned by this form.
                if (!BtnSood.Enabled || !BtnSood.Visible) return;
                var frm = new FRMOrderSood(ContextGuid, _order);
                this.CheckVisibility(nameof(BtnSood_ButtonClick));
                frm.Show(this);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void TXTHamlAndHazine_TextChanged(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(nameof(TXTHamlAndHazine_TextChanged));
            try
            {
                // While the percent box has focus, its own handler is the one writing the amount
                // box, so the change is skipped here; otherwise the amount goes into the order and
                // the percent box is recomputed from it.
                if (!TXTHamlAndHazine_Percent.Focused)
                {
                    _order.KerayeString = TXTHamlAndHazine.Text;
                    TXTHamlAndHazine_Percent.Text = _order.KerayePercentString;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void TXTDiscount_TextChanged_1(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor(nameof(TXTDiscount_TextChanged_1));
            try
            {
                // Skipped while the discount percent box has focus; otherwise the discount amount
                // goes into the order and the percent box is recomputed from it.
                if (TXTDiscountPercent.Focused) return;
                _order.DiscountString = TXTDiscount.Text;
                TXTDiscountPercent.Text = _order.DiscountPercentString;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async void btnSaveCash_Click(object sender, EventArgs e)
        {
            // Saving the cash payment is done entirely by SaveCashAsync.
            await SaveCashAsync();
        }

        private void TXTDescription_TextChanged(object sender, EventArgs e)
        {
            // Any description edit marks the form as changed, which feeds the save prompt in the
            // new-invoice flow.
            IsFormContentsChanged = true;
        }

        private async void mnuRpt_Click(object sender, EventArgs e)
        {
            // Every print menu item goes through PrePrintAsync: this one passes no export format,
            // while the PDF, PNG and Excel 2007 items each pass their Stimulsoft export format.
            await PrePrintAsync();
        }

        private async void mnuPdf_Click(object sender, EventArgs e)
        {
            await PrePrintAsync(StiExportFormat.Pdf);
        }

        private async void mnuImage_Click(object sender, EventArgs e)
        {
            await PrePrintAsync(StiExportFormat.ImagePng);
        }

        private async void mnuExcel_Click(object sender, EventArgs e)
        {
            await PrePrintAsync(StiExportFormat.Excel2007);
        }

        private async void PIC_Click(object sender, EventArgs e)
        {
            try
            {
                // The current invoice picture is shown in its own image viewer.
                var frm = new frmShowImage(ContextGuid, PIC.Image);
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
