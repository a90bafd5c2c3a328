/*
 * Handles the invoice form's button, menu, text-box and key events, mostly by reading or updating
 * the shared _order and the DGrid grid, then opening a related dialog, changing a value or moving
 * focus. The report buttons build a KardexFilter with the widest date and unit-price bounds, open
 * FRMKalaMoshtarit modally and dispose it afterwards. The paired text boxes (HamlAndHazine amount
 * and percent, discount amount and percent) write into _order and read back the derived
 * counterpart. Focus checks decide which box is the source, so the programmatic write does not
 * feed back. Most handlers log any exception through Serilog rather than letting it reach the
 * message loop, and many wrap their work in a JaegerMonitor. Closing the form starts removal of
 * the temp saves for the current order.
 */
using PayamakUi;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Records.Aghsat;
using PacketParser.Settings.Accounting;
using PacketParser.BusinessLayer;
using EntityCache.Business;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {
        #region Events

        /// <summary>
        /// Goes to 'کالایی که به فاکتورهای این مشتری فروخته شده' form.
        /// </summary>
        private void BTNKala_Click(object sender, EventArgs e)
        {
            //لود کردن فاکتورهای فروش
            try
            {
                // A per-product report needs a selected row with a product. When the current row
                // is null or its ProductGuid is empty, the user gets an error and a new row is
                // started through the add-row button instead.
                if (DGrid.Current == null || DGrid.Current.ProductGuid == Guid.Empty)
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate("هیچ سطری انتخاب نشده ، ابتدا یک سطر به فاکتور اضافه کنید سپس گزارش تهیه کنید ."), PacketParser.Utilities.GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    BTNAddNewRow.PerformClick();
                    return;
                }

                // Only the product narrows this filter. The dates span UCDate.MinDate to MaxDate
                // and the unit price spans -99,999,999,999,999 to 99,999,999,999,999, so in
                // practice no date or price limit applies. CountForDisplay is left null.
                var filter = new KardexFilter
                {
                    PrdGuid = DGrid.Current.ProductGuid,
                    Date1 = AccountingUi.Report.UC.UCDate.MinDate,
                    Date2 = AccountingUi.Report.UC.UCDate.MaxDate,
                    UnitPrice1 = new decimal(-99999999999999),
                    UnitPrice2 = new decimal(99999999999999),
                    CountForDisplay = null
                };

                // CheckVisibility runs on this form before the dialog opens. ShowDialog blocks
                // until the dialog closes, and the dialog is then disposed explicitly, because a
                // form shown with ShowDialog is not disposed when it closes.
                var frm = new Products.Report.FRMKalaMoshtarit(ContextGuid, filter, Access);
                Utilities.CheckVisibility(this);
                frm.ShowDialog(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                // Errors are only logged with an empty message template, so the user sees nothing
                // when the report fails to open.
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Goes to 'کالایی که به این مشتری فروخته شده' form.
        /// </summary>
        private void BTNKalaCustomer_Click(object sender, EventArgs e)
        {
            //لود کردن فاکتورهای مربوط به این مشتری
            try
            {
                // Uses the same open bounds as the product report but keys on the order's tafsil
                // guid instead of a product, so no grid row has to be selected.
                var filter = new KardexFilter
                {
                    TafsilGuid = _order.GetTafsilGuid(),
                    Date1 = AccountingUi.Report.UC.UCDate.MinDate,
                    Date2 = AccountingUi.Report.UC.UCDate.MaxDate,
                    UnitPrice1 = new decimal(-99999999999999),
                    UnitPrice2 = new decimal(99999999999999),
                    CountForDisplay = null
                };

                var frm = new Products.Report.FRMKalaMoshtarit(ContextGuid, filter, Access);
                Utilities.CheckVisibility(this);
                frm.ShowDialog(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Goes to 'کالایی که به این مشتری فروخته شده' form.
        /// </summary>
        private void BTNKalaCustomer_SpecialProduct_Click(object sender, EventArgs e)
        {
            //لود کردن فاکتورهای مربوط به این مشتری
            try
            {
                // Same guard as the product report, because the filter below also needs the
                // current row's product.
                if (DGrid.Current == null || DGrid.Current.ProductGuid == Guid.Empty)
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate("هیچ سطری انتخاب نشده ، ابتدا یک سطر به فاکتور اضافه کنید سپس گزارش تهیه کنید ."), PacketParser.Utilities.GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    BTNAddNewRow.PerformClick();
                    return;
                }

                // Combines both keys: the order's tafsil guid and the current row's ProductGuid.
                var filter = new KardexFilter
                {
                    TafsilGuid = _order.GetTafsilGuid(),
                    Date1 = AccountingUi.Report.UC.UCDate.MinDate,
                    Date2 = AccountingUi.Report.UC.UCDate.MaxDate,
                    UnitPrice1 = new decimal(-99999999999999),
                    UnitPrice2 = new decimal(99999999999999),
                    CountForDisplay = null,
                    PrdGuid = DGrid.Current.ProductGuid
                };

                var frm = new Products.Report.FRMKalaMoshtarit(ContextGuid, filter, Access);
                Utilities.CheckVisibility(this);
                frm.ShowDialog(this);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void TXTVisitor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Keyboard navigation. Return and Left move to ucTafsilSelecteor. Escape marks the
                // key handled, clears the visitor text and moves there as well. Down moves into
                // the grid. Any other key passes through unchanged.
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        ucTafsilSelecteor.Focus();
                        break;

                    case Keys.Escape:
                        e.Handled = true;
                        TXTVisitor.Text = "";
                        ucTafsilSelecteor.Focus();
                        break;

                    case Keys.Left:
                        ucTafsilSelecteor.Focus();
                        break;

                    case Keys.Down:
                        DGrid.Focus();
                        break;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void TXTVisitor_Enter(object sender, EventArgs e)
        {
            try
            {
                // The yellow background marks the active field, and SelectAll makes the first
                // keystroke replace the whole text.
                TXTVisitor.BackColor = System.Drawing.Color.Yellow;
                TXTVisitor.SelectAll();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void TXTSanadNO_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Only user typing, while the box has focus, is pushed into _order; programmatic
                // Text changes are ignored here. RemoveNoNumbers cleans the text before
                // ParseToInt. _userChangedSanadNo records that the number came from the user.
                if (TXTSanadNO.Focused)
                {
                    _order.SanadNo = PacketParser.Utilities.ParseToInt(PacketParser.Text.RemoveNoNumbers(TXTSanadNO.Text, ""));
                    _userChangedSanadNo = true;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                // Runs on every text change, including programmatic ones, and marks the form
                // dirty; BTNNewFactor checks this flag before asking whether to save.
                IsFormContentsChanged = true;
            }
        }

        private async void BTNAddFactor_Click(object sender, EventArgs e)
        {
            // The using declaration disposes the monitor when the method exits, so the monitor
            // covers all the awaited work below.
            using var monitor = new JaegerMonitor();
            try
            {
                // An order with a zero or negative TotalSum cannot take attachments, so the dialog
                // is never opened for it.
                if (_order.TotalSum <= 0)
                {
                    await this.ShowErrorAsync(PacketParser.Utilities.GetTranslate("امکان ثبت پیوست به سند بدون مبلغ وجود ندارد"));
                    return;
                }
                // After the attachment dialog, focus goes back to the grid and the payment side is
                // refreshed according to the factor type. ReservedFactorPish and
                // ReservedFactorSell enable and refresh reception; ReservedFactorBuy and
                // ReservedFactorBack enable and refresh pardakht. Any other type only gets the
                // focus change.
                var frm = new Attachment.frmLinkedAttachments(ContextGuid, Access, _order, null, null);
                Utilities.CheckVisibility(this);
                await frm.ShowAsync(this);
                DGrid.Focus();
                switch (_order.FactorType)
                {
                    case Document.ReservedFactorPish:
                    case Document.ReservedFactorSell:
                        await EnableReceptionAsync();
                        await DisplayCustomerLablesAsync(default, true);
                        await RefreshReceptionAsync();
                        break;

                    case Document.ReservedFactorBuy:
                    case Document.ReservedFactorBack:
                        await EnablePardakhtAsync();
                        await DisplayCustomerLablesAsync(default, true);
                        await RefreshPardakhtAsync();
                        break;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void BTNGhest_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The permission comes from the current cashier's user. Without Sell_GhestBandi
                // the click does nothing and shows no message.
                var currentUser = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync();
                if (!currentUser.UserAccess.Sell.Sell_GhestBandi)
                {
                    return;
                }
                // AghsatGuid is nullable, and both null and Guid.Empty mean no group. When a group
                // already exists, it is opened in frmInstallmentDialog instead of creating a
                // second one.
                if (_order.AghsatGuid != Guid.Empty && _order.AghsatGuid != null)
                {
                    await new Aghsat.AghsatM.frmInstallmentDialog(ContextGuid, _order.AghsatGuid.Value, Access).ShowAsync(this);
                    return;
                }

                // The remaining balance is read from the TXTMandeSum text rather than from _order.
                // A zero or negative balance stops here with an error.
                if (PacketParser.Utilities.ParseToDecimal(TXTMandeSum.Text) <= 0)
                {
                    this.ShowError(PacketParser.Utilities.GetTranslate("هیچ مانده ای جهت قسط بندی وجود ندارد"));
                    return;
                }

                // The new group is pre-filled with that balance, the order's TafsilGuid and its
                // short description.
                var ghestGroup = new AghsatMGroupRecord
                {
                    Price = PacketParser.Utilities.ParseToDecimal(TXTMandeSum.Text),
                    TafsilGuid = _order.TafsilGuid,
                    Description = await _order.GetShortDescriptionAsync(system)
                };

                var frm = new Aghsat.AghsatM.frmInstallmentGroup(ContextGuid, ghestGroup, Access, true);
                Utilities.CheckVisibility(this);
                // The order is linked to the group's GuidGroup only when the dialog returns OK;
                // any other result leaves AghsatGuid as it was.
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    _order.AghsatGuid = frm.GuidGroup;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                // ClearInstallment runs on every exit path, including the early returns for a
                // missing permission, an existing group or no balance.
                _order.ClearInstallment();
            }
        }

        private async void BTNCheckDarRah_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Same permission pattern as the installment button, this time checking
                // Sell_CheckAghsat.
                var currentUser = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync();
                if (!currentUser.UserAccess.Sell.Sell_CheckAghsat)
                {
                    return;
                }
                // FrmCheckGest receives the order itself and the remaining amount from
                // TXTMandeSum.Value.
                var frm = new factor.Sell.FrmCheckGest(ContextGuid, _order, TXTMandeSum.Value);
                Utilities.CheckVisibility(this);
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void BTNNewFactor_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The cashier is kept in a variable because the new FRM_Factor instances below are
                // constructed with it.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);
                var currentUser = await cashier.GetUserAsync();

                if (!currentUser.UserAccess.Sell.Sell_Insert)
                {
                    return;
                }

                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                var source = EntityCache.ClsCache.GetCache(ContextGuid).Source;

                // The new order is generated before any question about unsaved changes. It uses
                // the same FactorType and TafsilGuid as the current order.
                var newOrder = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, _order.FactorType, source, _order.TafsilGuid, "", null, true, true);

                // The prompt appears only when the ShowDialogWindows setting is on and the form is
                // dirty. Otherwise the new invoice opens below, non-modally.
                if (setting.Others.ShowDialogWindow.ShowDialogWindows && IsFormContentsChanged)
                {
                    var ans = MessageBox.Show(this, PacketParser.Utilities.GetTranslate("مایل به اعمال تغییرات هستید ؟"), PacketParser.Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign);
                    // Cancel keeps this form as it is. No closes this form with Cancel and opens
                    // no new invoice, so the generated order is never shown. With YesNoCancel, no
                    // other answer can reach the final return.
                    switch (ans)
                    {
                        case DialogResult.Cancel:
                            return;

                        case DialogResult.Yes:
                            // Yes saves through the Save button, closes this form with OK, and
                            // then shows the new invoice modally. Closing may dispose this form,
                            // so it is not the new invoice's owner.
                            BTNSave.PerformClick();
                            DialogResult = DialogResult.OK;
                            Close();
                            var frm1 = new FRM_Factor(cashier, ContextGuid, newOrder, Access, false);
                            frm1.ShowDialog();
                            return;

                        case DialogResult.No:
                            Close();
                            DialogResult = DialogResult.Cancel;
                            return;
                    }
                    return;
                }
                // This path opens the new invoice non-modally, owned by this form and shown in the
                // taskbar, while this form stays open.
                var frm = new FRM_Factor(cashier, ContextGuid, newOrder, Access, false) { ShowInTaskbar = true };
                frm.Show(this);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void BTNInc1_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The handler does nothing when the button is disabled or hidden.
                if (!BTNInc1.Enabled || !BTNInc1.Visible)
                {
                    return;
                }
                // While the barcode reader is in its second-or-later input state
                // (Input2thOrLater), the step is skipped. After a successful step, Reset returns
                // the reader to its start state. The ±10 buttons neither check nor reset this
                // state.
                if (_BarCode.Status == BarCode.Input.InputStatus.Input2thOrLater)
                {
                    return;
                }
                // Steps the current grid row by +1 through DGrid.IncAsync, then returns focus to
                // the grid for further scanning or typing.
                await DGrid.IncAsync(1);
                _BarCode.Reset();
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void BTNInc10_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (!BTNInc10.Enabled || !BTNInc10.Visible)
                {
                    return;
                }

                await DGrid.IncAsync(10);
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void BTNDec10_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (!BTNDec10.Enabled || !BTNDec10.Enabled)
                {
                    return;
                }

                // Uses the same IncAsync with a negative step, so -10 goes through the same path
                // as the increments.
                await DGrid.IncAsync(-10);
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void BTNDec1_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (!BTNDec1.Enabled || !BTNDec1.Enabled)
                {
                    return;
                }
                if (_BarCode.Status == BarCode.Input.InputStatus.Input2thOrLater)
                {
                    return;
                }
                // Uses the same barcode guard and Reset as the +1 button, with a step of -1.
                await DGrid.IncAsync(-1);
                _BarCode.Reset();
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void TXTHamlAndHazine_Percent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Only typing in the percent box drives this update. The percent string goes into
                // _order, and the derived amount string is written to TXTHamlAndHazine. That write
                // fires TXTHamlAndHazine_TextChanged, which skips its own update because the
                // percent box still has focus, so the two handlers do not loop.
                if (!TXTHamlAndHazine_Percent.Focused)
                {
                    return;
                }

                _order.KerayePercentString = TXTHamlAndHazine_Percent.Text;
                TXTHamlAndHazine.Text = _order.KerayeString;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void Txt_SellerFactorNO_KeyDown(object sender, KeyEventArgs e) //نمایش فاکتورهای ارائه دهندده خدمات یا فروشنده
        {
            try
            {
                // Only the Return key triggers the seller-orders lookup; every other key is
                // ignored.
                if (e.KeyCode != Keys.Return)
                {
                    return;
                }

                await ShowSellerOrdersAsync();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void TXTVisitor_TextChanged(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void BTNAddNewServiceRow_Click(object sender, EventArgs e)
        {
            try
            {
                // The grid gets focus before AddCurrentRowAsync(false) runs.
                DGrid.Focus();
                await DGrid.AddCurrentRowAsync(false);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void FRM_Factor_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // _order can be null here, and only then is cleanup skipped. The Task.Run call is
                // not awaited, so removing the temp saves for this order's Guid and FactorType
                // continues in the background after the form has closed, and its result is not
                // observed.
                if (_order is not null)
                {
                    Task.Run(() => SaveTempBusiness.RemoveRangeAsync(ContextGuid, _order.Guid, _order.FactorType));
                }

                Dispose(true);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void TSSabeghe_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Opens the change log for this order's Guid, using the log type the order
                // reports.
                var changeLog = new CashierLog.FRMLogMain(ContextGuid, _order.Guid, _order.GetLogType(), Access);
                Utilities.CheckVisibility(this);
                changeLog.ShowDialog(this);
                return;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #endregion Events

        private void BtnCancel_ButtonClick(object sender, EventArgs e)
        {
            try
            {
                // DialogResult is set to Cancel before Close, so a caller that opened this form
                // with ShowDialog sees Cancel.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void BtnSood_ButtonClick(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The grid gets focus even when the button is disabled or hidden and the method
                // returns early. Otherwise FRMOrderSood opens non-modally, owned by this form.
                DGrid.Focus();
                if (!BtnSood.Enabled || !BtnSood.Visible)
                {
                    return;
                }

                var frm2 = new FRMOrderSood(ContextGuid, _order);
                Utilities.CheckVisibility(this);
                frm2.Show(this);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void TXTHamlAndHazine_TextChanged(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // The mirror of the percent handler. The amount is pushed into _order and the
                // percent is written back, unless the percent box has focus, which means the
                // change came from the percent handler. Writing the percent text fires that
                // handler, which returns at once because the percent box is not focused.
                if (!TXTHamlAndHazine_Percent.Focused)
                {
                    _order.KerayeString = TXTHamlAndHazine.Text;
                    TXTHamlAndHazine_Percent.Text = _order.KerayePercentString;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void TXTDiscount_TextChanged_1(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // While the discount percent box has focus, this amount handler does nothing.
                // Otherwise the amount goes into _order and the derived percent string is shown.
                if (TXTDiscountPercent.Focused)
                {
                    return;
                }
                _order.DiscountString = TXTDiscount.Text;
                TXTDiscountPercent.Text = _order.DiscountPercentString;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void btnSaveCash_Click(object sender, EventArgs e)
        {
            // The whole cash save is delegated to SaveCashAsync.
            await SaveCashAsync();
        }

        private void TXTDescription_TextChanged(object sender, EventArgs e)
        {
            // Only marks the form dirty, so a new-invoice click will ask about saving.
            IsFormContentsChanged = true;
        }

        private async void mnuRpt_Click(object sender, EventArgs e)
        {
            // All four print menu items share PrePrintAsync and differ only in the export format:
            // null here for the plain report, then Pdf, ImageJpeg and Excel. Each passes false as
            // the second argument.
            await PrePrintAsync(null, false);
        }

        private async void mnuPdf_Click(object sender, EventArgs e)
        {
            await PrePrintAsync(Stimulsoft.Report.StiExportFormat.Pdf, false);
        }

        private async void mnuImage_Click(object sender, EventArgs e)
        {
            await PrePrintAsync(Stimulsoft.Report.StiExportFormat.ImageJpeg, false);
        }

        private async void mnuExcel_Click(object sender, EventArgs e)
        {
            await PrePrintAsync(Stimulsoft.Report.StiExportFormat.Excel, false);
        }

        private async void PIC_Click(object sender, EventArgs e)
        {
            try
            {
                // Shows PIC's current image in frmShowImage.
                var frm = new Assistance.frmShowImage(ContextGuid, PIC.Image);
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async void FRM_Factor_Load(object sender, EventArgs e)
        {
            // Calls GetCache for this context on a thread-pool thread and discards the result,
            // which keeps that call off the UI thread while the form loads.
            await Task.Run(() => EntityCache.ClsCache.GetCache(ContextGuid));
        }
    }
}
