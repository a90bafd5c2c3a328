/*
 * Handles the invoice form's secondary events. The discount and percent boxes write into the
 * shared _order, and the description and visitor boxes manage colour, focus and keys. Buttons open
 * report, attachment, installment, cheque and customer dialogs, and the delete and close paths
 * decide whether to prompt, save or close. Most handlers run inside a JaegerMonitor using-scope
 * and log exceptions with Serilog instead of letting them escape async void. Delete sets
 * _orderHasBeenDeleted before calling Close(), which makes OnFormClosing skip its save prompt.
 */
using AccountingDal.Contracts;
using AccountingUi.Attachment.UC;
using AccountingUi.BarCode;
using AccountingUi.factor.Export;
using AccountingUi.factor.Sell;
using AccountingUi.factor.Spatial;
using AccountingUi.factor.UC;
using AccountingUi.General.Messaging;
using AccountingUi.Helpers.Contracts;
using AccountingUi.Hesab.Forms.UC.MoeinTafsilSelect;
using AccountingUi.UserOperation;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Contracts;
using EntityCache.Business.Core;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.PersianControls;
using FormCustom.PersianControls.Button;
using FormCustom.PersianControls.GridColumns;
using static FormCustom.Utilities;
using PacketParser;
using PacketParser.BinarySerialization;
using PacketParser.BusinessLayer;
using PacketParser.Commands.Utilities;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Helpers.HelperTypes;
using PacketParser.Network;
using PacketParser.PacketClasses;
using PacketParser.Settings.Accounting;
using PacketParser.Structures;
using static PacketParser.Utilities;
using PayamakDAL.Helpers;
using PayamakUi.General;
using PayamakUi.General.Forms3;
using Payamak_Hesabdari;
using Serilog;
using Stimulsoft.Base;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Export;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : PayamakUi.MessageSenderCacheBaseForm
    {
        /// <summary>
        /// Unsubscribes itself from the sender's FormClosed event so the closed form's event no
        /// longer references this handler; if sender is not a Form the cast throws and the
        /// exception is only logged.
        /// </summary>
        private void Frm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                ((Form)sender).FormClosed -= Frm_FormClosed;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Only a focused TXTDiscount writes into _order.DiscountString. When the percent handler
        /// sets TXTDiscount.Text in code, the percent box holds focus instead, so the derived value
        /// is not written back and the two fields do not feed each other.
        /// </summary>
        private void TXTDiscount_TextChanged(object sender, EventArgs e)
        {
            using var _ = new PacketParser.Entities.JaegerMonitor();

            try
            {
                if (TXTDiscount.Focused)
                {
                    _order.DiscountString = TXTDiscount.Text;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTDescription_GotFocus(object sender, EventArgs e)
        {
            // The description box borrows TXTDiscount's focus colours so both boxes highlight
            // alike.
            TXTDescription.BackColor = TXTDiscount.BackColorTextBoxWhenFocus;
        }

        private void TXTDescription_LostFocus(object sender, EventArgs e)
        {
            TXTDescription.BackColor = TXTDiscount.BackColorTextBoxWhenLostFocus;
        }

        private void TXTDescription_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab is forwarded with SendKeys, which queues the keystroke as if typed, so focus
            // moves on from the description box.
            if (e.KeyCode == Keys.Tab)
            {
                SendKeys.Send("{Tab}");
            }
        }

        
        /// <summary>
        /// base.OnFormClosing runs first, then the prompt. It appears only if contents changed, the
        /// order was not deleted, Save is enabled, the document state is New and the grid has rows.
        /// If any of these fails, the form closes without asking.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            using var _ = new PacketParser.Entities.JaegerMonitor();

            try
            {
                if (!IsFormContentsChanged || _orderHasBeenDeleted)
                {
                    return;
                }

                if (!(BTNSave.Enabled && _order.SanadSt == SanadSt.New))
                {
                    return;
                }

                if (DGrid.RowCount == 0)
                {
                    return;
                }

                // Button3 (Cancel) is the default, so pressing Enter keeps the form open. No falls
                // through and lets the close proceed without saving.
                switch (MessageBox.Show(this, GetTranslate("مایل به اعمال تغییرات هستید ؟"), GetTranslate("هشدار"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign))
                {
                    // Yes saves through the Save button and keeps the form open while the save
                    // runs.
                    case DialogResult.Yes:
                        BTNSave.PerformClick();
                        e.Cancel = true;
                        break;
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                    case DialogResult.No:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sales and sales-return invoices add a reception and purchases and purchase returns add a
        /// payment; any other factor type does nothing.
        /// </summary>
        private async void BTN_AddKhazane_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_order.FactorType)
                {
                    case Document.FactorForosh:
                    case Document.FactorBargashtForosh:
                        await AddReceptionAsync();
                        break;

                    case Document.FactorKharid:
                    case Document.FactorBargashtKharid:
                        await AddPardakhtAsync();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void LBLFactorNumber_Click(object sender, EventArgs e)
        {
            await ChangeNumberOrDateAsync();
        }

        /// <summary>
        /// Deletes the current invoice after validation and closes the form with OK on success.
        /// Errors from validation, removal or an exception are shown in finally, and the form stays
        /// open.
        /// </summary>
        private async void TSBDelete_ButtonClick(object sender, EventArgs e)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();

            // Collects the results of validation, removal and any caught exception; the finally
            // block branches only on ret.HasError.
            var ret = new ReturnedSaveFuncInfo();
            // Separates a silent stop from success. Without it, the guard returns below would
            // reach the else branch in finally and close the form with OK.
            var operationCancelledByUser = false;

            try
            {
                // A disabled or hidden button counts as a user cancellation, so finally neither
                // shows errors nor closes.
                if (!TSBDelete.Enabled)
                {
                    operationCancelledByUser = true;
                    return;
                }

                if (!TSBDelete.Visible)
                {
                    operationCancelledByUser = true;
                    return;
                }

                // Validation errors end the method here and are displayed by the finally block.
                ret.AddReturnedValue(await _order.CheckValidationAsync(system));
                if (ret.HasError)
                {
                    return;
                }

                // Warnings or information alone need an explicit Yes. For example, a single
                // warning answered with No sets operationCancelledByUser, ret has no error, and
                // the form stays open unchanged.
                if (ret.HasWarning || ret.HasInformation)
                {
                    var doc = _order.FactorType.GetDisplay();
                    var msg = GetTranslate($"هشدار در ابطال {doc} ({await _order.GetId2Async(EnSystem.Hesabdari)})");
                    using var frm = new FrmShowErrorMessage(ContextGuid, ret, msg, MessageBoxButtons.YesNo);
                    if (frm.ShowDialog(this) != DialogResult.Yes)
                    {
                        operationCancelledByUser = true;
                        return;
                    }
                }

                IsFormContentsChanged = true;
                ret.AddReturnedValue(await clsOrder.RemoveAsync(ContextGuid, this, _order.Guid, _order.FactorType));
                // The flag is set only on a successful removal; OnFormClosing reads it so the
                // Close() in finally skips the save prompt.
                if(!ret.HasError)
                    _orderHasBeenDeleted = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            finally
            {
                if (ret.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret);
                }
                else if (!operationCancelledByUser)
                {
                    // IsFormContentsChanged is set again here because the flag is also assigned
                    // before removal, and both paths leave it true when the form closes.
                    IsFormContentsChanged = true;
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// The percent box writes the percent into _order and then copies the order's resulting
        /// DiscountString into TXTDiscount. TXTDiscount's own handler then skips the write-back,
        /// because the percent box still has focus.
        /// </summary>
        private void TXTDiscountPercent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!TXTDiscountPercent.Focused)
                {
                    return;
                }

                _order.DiscountPercentString = TXTDiscountPercent.Text;
                TXTDiscount.Text = _order.DiscountString;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTSearch_KeyDown(object sender, KeyEventArgs e)
        {
            Search(e);
        }

        private void TXTDiscountPercent_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter is turned into Tab so the percent box advances focus like a form field.
            if (e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
            }
        }

        /// <summary>
        /// Loads the customer by the order's tafsil guid and opens the customer editor modally.
        /// Afterwards the customer labels are refreshed, whatever the dialog result.
        /// </summary>
        private async void EditCustomer(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using var monitor = new JaegerMonitor();

            try
            {
                var contextGuid = ContextGuid;
                var frm = new Customers.Customers.frmCustomerNewMaster(contextGuid, await CusBusiness.GetAsync(ContextGuid, EnSystem.Hesabdari, _order.GetTafsilGuid()));
                CheckVisibility(this);
                frm.ShowDialog(this);
                // The source cancels its token after 60000 ms, so the label refresh is cancelled
                // if it takes longer than 60 seconds.
                var token = new CancellationTokenSource(60000).Token;
                await DisplayCustomerLablesAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNKala_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a current row or with an empty product guid, the product report cannot
                // be built. The handler shows an error and triggers BTNAddNewRow so the user
                // starts a row instead.
                if (DGrid.Current == null || DGrid.Current.ProductGuid == Guid.Empty)
                {
                    MessageBox.Show(this, GetTranslate(
                        "هیچ سطری انتخاب نشده ، ابتدا یک سطر به فاکتور اضافه کنید سپس گزارش تهیه کنید ."), GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign
                        );
                    BTNAddNewRow.PerformClick();
                    return;
                }

                // The filter covers the full UCDate range and unit prices from -99,999,999,999,999
                // to 99,999,999,999,999, so only the product guid restricts the report.
                var filter = new KardexFilter
                {
                    PrdGuid = DGrid.Current.ProductGuid,
                    Date1 = Report.UC.UCDate.MinDate,
                    Date2 = Report.UC.UCDate.MaxDate,
                    UnitPrice1 = -99999999999999,
                    UnitPrice2 = 99999999999999,
                    CountForDisplay = null
                };

                using var frm = new Products.Report.FRMKalaMoshtarit(ContextGuid, filter, Access);
                CheckVisibility(this);
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        private void BTNKalaCustomer_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the order's tafsil guid restricts this filter, so unlike the product
                // reports it needs no selected grid row.
                var filter = new KardexFilter
                {
                    TafsilGuid = _order.GetTafsilGuid(),
                    Date1 = Report.UC.UCDate.MinDate,
                    Date2 = Report.UC.UCDate.MaxDate,
                    UnitPrice1 = -99999999999999,
                    UnitPrice2 = 99999999999999,
                    CountForDisplay = null
                };

                using var frm = new Products.Report.FRMKalaMoshtarit(ContextGuid, filter, Access);
                CheckVisibility(this);
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Combines both restrictions: the report is limited to the order's tafsil guid and to the
        /// current row's product, so it needs a valid grid row.
        /// </summary>
        private void BTNKalaCustomer_SpecialProduct_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.Current == null || DGrid.Current.ProductGuid == Guid.Empty)
                {
                    MessageBox.Show(this, GetTranslate(
                        "هیچ سطری انتخاب نشده ، ابتدا یک سطر به فاکتور اضافه کنید سپس گزارش تهیه کنید ."), GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign
                        );
                    BTNAddNewRow.PerformClick();
                    return;
                }

                var filter = new KardexFilter
                {
                    TafsilGuid = _order.GetTafsilGuid(),
                    Date1 = Report.UC.UCDate.MinDate,
                    Date2 = Report.UC.UCDate.MaxDate,
                    UnitPrice1 = -99999999999999,
                    UnitPrice2 = 99999999999999,
                    CountForDisplay = null,
                    PrdGuid = DGrid.Current.ProductGuid
                };

                using var frm = new Products.Report.FRMKalaMoshtarit(ContextGuid, filter, Access);
                CheckVisibility(this);
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTVisitor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Return and Left move to the tafsil selector. Escape clears the visitor text,
                // marks the key handled and moves there too. Down moves to the grid, and other
                // keys are left alone.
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
                Log.Error(ex, "");
            }
        }

        private void TXTVisitor_Enter(object sender, EventArgs e)
        {
            try
            {
                // Selecting all text on entry means the next keystroke replaces the visitor name
                // instead of appending to it.
                TXTVisitor.BackColor = Color.Yellow;
                TXTVisitor.SelectAll();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTSanadNO_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (TXTSanadNO.Focused)
                {
                    // Non-numeric characters are stripped before parsing to int.
                    // _userChangedSanadNo is set only for typed input, not for text assigned in
                    // code while the box lacks focus.
                    _order.SanadNo = PacketParser.Text.RemoveNoNumbers(TXTSanadNO.Text).ParseToInt();
                    _userChangedSanadNo = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // Runs in finally, so any text change marks the form changed, even a programmatic
                // one or one whose parsing threw.
                IsFormContentsChanged = true;
            }
        }

        private async void BTNAddFactor_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();

            try
            {
                // Attachments require a positive invoice total; a zero or negative TotalSum shows
                // an error and stops.
                if (_order.TotalSum <= 0)
                {
                    await this.ShowErrorAsync(GetTranslate("امکان ثبت پیوست به سند بدون مبلغ وجود ندارد"), "خطا");
                    return;
                }

                var frm = new Attachment.frmLinkedAttachments(ContextGuid, Access, _order);
                CheckVisibility(this);
                await frm.ShowAsync(this);
                // Focus returns to the grid only after the awaited attachment dialog completes.
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens installment planning for the remaining balance; without the Sell_GhestBandi access
        /// flag the handler returns silently.
        /// </summary>
        private async void BTNGhest_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();

            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashier.GetUserAsync();

                if (!user.UserAccess.Sell.Sell_GhestBandi)
                {
                    return;
                }

                // With an existing non-empty AghsatGuid, Yes opens the existing installment group
                // and returns. No or Cancel falls through to the remaining-balance check and then
                // to a new plan. That balance check runs only on this path; when AghsatGuid is
                // null or empty the dialog opens directly.
                if (_order.AghsatGuid != null)
                {
                    if (_order.AghsatGuid != Guid.Empty)
                    {
                        if (MessageBox.Show(this, GetTranslate("برای این فاکتور قبلا قسط بندی انجام شده است آیا مایل به مشاهده لیست اقساط مربوطه می باشید؟"), GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                        {
                            var ch = new Aghsat.FRMAghsamM_GroupEdit(ContextGuid, _order.AghsatGuid ?? Guid.Empty, Access);
                            ch.ShowDialog(this);
                            return;
                        }

                        if (TXTMandeSum.Text == "" || TXTMandeSum.Text.ParseToDecimal() <= 0)
                        {
                            this.ShowError(GetTranslate("هیچ مانده ای جهت قسط بندی وجود ندارد"), "خطا");
                            return;
                        }
                    }
                }

                // The new plan receives the parsed remaining amount, the order's tafsil guid, a
                // description built from the order's Id2, an sbyte value of 1 and today's date.
                var frm = new Aghsat.FRMAghsatMGroup(
                    ContextGuid,
                    TXTMandeSum.Text.ParseToDecimal(),
                    _order.GetTafsilGuid(),
                    "بابت فروش (" + await _order.GetId2Async(EnSystem.Hesabdari) + GetTranslate(") "),
                    Convert.ToSByte(1), DateTime.Now.Date,
                    Access);
                CheckVisibility(this);
                // The installment group guid is stored on the order only when the dialog returns
                // OK.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _order.AghsatGuid = frm.GuidGroup;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BTNCheckDarRah_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();

            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashier.GetUserAsync();

                // Without the Sell_CheckAghsat access flag the handler returns silently. Otherwise
                // the cheque dialog gets the order and the remaining amount as TXTMandeSum.Value
                // rather than its parsed text.
                if (!user.UserAccess.Sell.Sell_CheckAghsat)
                {
                    return;
                }

                var frm = new FrmCheckGest(ContextGuid, _order, TXTMandeSum.Value);
                CheckVisibility(this);
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Requires the Sell_Insert access flag. The new order copies this invoice's factor type
        /// and tafsil guid and is generated before any prompt, so it exists even if the user then
        /// cancels.
        /// </summary>
        private async void BTNNewFactor_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();

            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashier.GetUserAsync();

                if (!user.UserAccess.Sell.Sell_Insert)
                {
                    return;
                }

                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                var src = EntityCache.ClsCache.GetCache(ContextGuid).Source;
                var order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, _order.FactorType, src, _order.TafsilGuid);
                // The save prompt appears only when the ShowDialogWindows setting is on and this
                // form has unsaved changes; otherwise the new invoice opens directly below.
                if (setting.Others.ShowDialogWindow.ShowDialogWindows && IsFormContentsChanged)
                {
                    switch (MessageBox.Show(this, GetTranslate("مایل به اعمال تغییرات هستید ؟"), GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign))
                    {
                        case DialogResult.Cancel:
                            return;
                        // Yes saves and closes this form, then shows the new invoice modally.
                        // Closing may dispose this form, so it is not the new invoice's owner.
                        case DialogResult.Yes:
                            // Yes saves and closes this form, then shows the new invoice modally.
                            // No closes this form with DialogResult Cancel and opens no new
                            // invoice, and Cancel leaves everything as is.
                            BTNSave.PerformClick();
                            DialogResult = DialogResult.OK;
                            Close();
                            var frice = new FRM_Factor(cashier, ContextGuid, order, Access);
                            frice.ShowDialog();
                            break;
                        case DialogResult.No:
                            Close();
                            DialogResult = DialogResult.Cancel;
                            break;
                    }

                    return;
                }

                // Shown modeless with this form as owner. An owned form is minimized and closed
                // together with its owner, and ShowInTaskbar gives it its own taskbar entry.
                var newForm = (Form)new FRM_Factor(cashier, ContextGuid, order, Access);
                newForm.ShowInTaskbar = true;
                newForm.Show(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BTNInc1_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();

            try
            {
                // A disabled or hidden button blocks the increment.
                if (!BTNInc1.Enabled)
                {
                    return;
                }

                if (!BTNInc1.Visible)
                {
                    return;
                }

                // While a barcode entry is at its second or later input step, the increment is
                // skipped so it does not interfere with that entry. After a successful increment
                // the barcode state is reset.
                if (_BarCode.Status == Input.InputStatus.Input2thOrLater)
                {
                    return;
                }
                
                // Adds 1 through the grid's own IncAsync before the barcode state is reset and
                // focus returns to the grid.
                await DGrid.IncAsync(1);
                _BarCode.Reset();
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Adds 10 to the current row through the grid. Unlike BTNInc1, it neither checks nor
        /// resets _BarCode, and it returns focus to the grid afterwards.
        /// </summary>
        private async void BTNInc10_Click(object sender, EventArgs e)
        {
            using var monitor = new JaegerMonitor();

            try
            {
                if (!BTNInc10.Enabled)
                {
                    return;
                }

                if (!BTNInc10.Visible)
                {
                    return;
                }

                await DGrid.IncAsync(10);
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
