using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.AccessToFactorValue;
using AccountingUi.Customers.Customers;
using AccountingUi.factor.UC;
using AccountingUi.Factor;
using AccountingUi.Factor.factorpos.Extentions;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using DevComponents.DotNetBar;
using AccountingUi.Sell_.UC.Service;
using PacketParser.Entities.PublicData;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using PacketParser.BusinessLayer.Helpers;

namespace AccountingUi.Sell_.UC
{
    /// <summary>
    /// User control for managing sales/purchase invoices (فاکتور فروش/خرید).
    /// </summary>
    public partial class UCFactor : UserControl, PacketParser.Entities.Interfaces.INpDisposable
    {
        /// <summary>
        /// Navigate to today's first invoice: reset UI and load the first invoice record.
        /// - Confirming unsaved changes and auto-saving if user requests
        /// - Enabling/disabling editing depending on update permissions
        /// </summary>
        private async void BTNFirst_Click(object sender, EventArgs e)
        {
            // Errors are collected here and shown once in the finally block.
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                SetParentFocus();
                BTNPre.Enabled = false;
                BTNNext.Enabled = true;
                chbBackSell.Enabled = false;

                CashierBusiness cashierBusiness = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                UsersBusiness users = await cashierBusiness.GetUserAsync();

                // Yes saves before the other invoice is loaded, and No discards the edits. Cancel
                // returns and keeps the current invoice on screen.
                if (_changed)
                {
                    switch (MessageBox.Show("مایل به اعمال تغییرات هستید؟", "خطا", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign))
                    {
                        case DialogResult.No:

                            break;
                        case DialogResult.Yes:
                            // _reset is cleared before the save is triggered, so it is already
                            // false while the save runs.
                            _reset = false;
                            BTNSave.PerformClick();
                            break;
                        case DialogResult.Cancel:
                            return;
                    }
                }
                // Editing is enabled again before loading, so each navigation starts editable.
                // Only a non-updatable invoice is locked again after it loads.
                EnableItems();


                // Midnight at the start of today is the lower bound for the search. For example, a
                // click at 14:30 searches from 00:00:00 of the same day.
                DateTime date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);



                var LastSanad = await OrderBusiness.FirstOrderAsync(ContextGuid, _order.FactorType, date);


                // A null result and a result with an empty Guid both mean there is no invoice
                // today. The form is reset and the message is shown by the finally block.
                if ((LastSanad?.Guid ?? Guid.Empty) == Guid.Empty)
                {
                    res.AddError(EnSystem.Accounting, "فاکتوری جهت نمایش وجود ندارد");
                    await ResetFormAsync();
                    return;
                }

                _order = LastSanad;



                // Loading is given 60000 ms, which is 60 seconds, before the token is cancelled.
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(60000);
                CancellationToken cancellationToken = cancellationTokenSource.Token;
                await LoadFactorAsync(_order.Guid, cancellationToken);

                // حل مشکل منطقی ایجاد شده در خصوص محاسبه مبالغ پس از راه انداز مجدد فرم و قرار گیری کل مبالغ فاکتور در حالت صفر
                Task.Run(() => Str_OnSumChanged(sender, e));

                // An invoice that may not be updated stays visible but its editing controls are
                // disabled.
                if (!await _order.CanUpdateAsync())
                {
                    DisableItem();
                }
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
                return;
            }
            finally
            {
                // This runs after every return path, so both the "no invoice" message and caught
                // exceptions are shown to the user.
                if (res.HasError)
                {
                    this.ShowReturnedSavedFuncInfoForUserControl(res, "پیغام سیستم");
                }
            }
        }

        /// <summary>
        /// Navigate to the last invoice for today (end): reset UI and load the last invoice record.
        /// Mirrors BTNFirst_Click but fetches the last order using GetLastOrderAsync.
        /// </summary>
        private async void BTNLast_Click(object sender, EventArgs e)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {

                SetParentFocus();

                BTNPre.Enabled = true;
                BTNNext.Enabled = false;
                chbBackSell.Enabled = false;

                if (_changed)
                {
                    switch (MessageBox.Show("مایل به اعمال تغییرات هستید؟", "خطا", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign))
                    {
                        case DialogResult.No:

                            break;
                        case DialogResult.Yes:
                            _reset = false;
                            BTNSave.PerformClick();
                            break;
                        case DialogResult.Cancel:
                            return;
                    }
                }
                EnableItems();

                // This is the last millisecond of today (23:59:59.999), so invoices up to the end
                // of the day are included in the search.
                DateTime date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999);

                var LastSanad = await OrderBusiness.GetLastOrderAsync(ContextGuid, _order.FactorType, date);
                // GetLastOrderAsync can return an invoice from an earlier day when today has none.
                // It is dropped here so that only today's invoices are shown.
                if (LastSanad != null && LastSanad.GetDate().Date != DateTime.Now.Date)
                {
                    LastSanad = null;
                }

                if (LastSanad == null)
                {
                    res.AddError(EnSystem.Accounting, "فاکتوری جهت نمایش وجود ندارد.");
                    await ResetFormAsync();
                    return;
                }


                _order = LastSanad;



                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(60000);
                CancellationToken cancellationToken = cancellationTokenSource.Token;
                await LoadFactorAsync(_order.Guid, cancellationToken);
                Str_OnSumChanged(sender, e);
                if (!await _order.CanUpdateAsync())
                {
                    DisableItem();
                }
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
                return;
            }
            finally
            {
                if (res.HasError)
                {
                    this.ShowReturnedSavedFuncInfoForUserControl(res, "پیغام سیستم");
                }
            }
        }
        private void TXTMaliat_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Reset UI and prepare a new invoice for entry.
        /// </summary>
        private async void BTNNew_Click(object sender, EventArgs e)
        {
            SetParentFocus();
            await Factor_NewAsync();
        }

        /// <summary>
        /// Keyboard helper for discount percent: Enter moves focus to discount amount and Space computes rial.
        /// </summary>
        private void TXTDiscountPercent_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Marking Enter as handled stops the default key processing before focus moves on.
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    TXTDiscount.Focus();
                }
                else if (e.KeyCode == Keys.Space)
                {
                    // Space computes the rial amount from the percentage.
                    KasreRialCalc();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// When total sum changes, refresh on-screen customer display/announcement.
        /// </summary>
        private void TXTTotalSum_TextChanged(object sender, EventArgs e)
        {
            SaveCustomerDisplay();
        }

        /// <summary>
        /// Update hazine percent field when user types (applies >100 check).
        /// </summary>
        private void TXTHazinePercent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Only typing in this box recalculates the amount. Text set from
                // TXTHazine_TextChanged while this box is unfocused is ignored.
                if (!TXTHazinePercent.Focused) return;
                // A "/" is accepted as the decimal separator, so "12/5" parses as 12.5. Text that
                // fails to parse gives 0.
                float.TryParse(TXTHazinePercent.Text.Replace("/", "."), out float a);
                // A percentage above 100 clears the box. The empty text is then passed to the
                // order as the percent string.
                if (a > 100)
                {
                    TXTHazinePercent.Text = "";
                    a = 0;
                }

                _order.KerayePercentString = TXTHazinePercent.Text;
                TXTHazine.Text = _order.KerayeString;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Update the hazine amount and percent on the _order object and set the changed flag for later saving.
        /// </summary>
        private void TXTHazine_TextChanged(object sender, EventArgs e)
        {
            try
            {
                float.TryParse(TXTHazine.Text.Replace("/", "."), out _);
                _order.KerayeString = TXTHazine.Text;
                // Setting the percent text raises TXTHazinePercent_TextChanged, which returns
                // early unless that box has focus. This keeps the two handlers from rewriting each
                // other in a loop.
                TXTHazinePercent.Text = _order.KerayePercentString;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            // This is set even when updating the order throws, so any edit marks the invoice as
            // changed.
            _changed = true;
        }

        /// <summary>
        /// When typing in the hazine percent TextBox is finished by enter is focused to the next textbox which is "TXTHazine" that textbox is borned to _order.KerayeString after enter is pressed the TextBox Focus is changed
        /// </summary>
        private void TXTHazinePercent_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enter moves focus to the amount box, and Space runs the rial calculation.
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    TXTHazine.Focus();
                }
                else if (e.KeyCode == Keys.Space)
                {
                    AddRialCalc();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Simple UI highlight for discount percent textbox when control receives focus.
        /// </summary>
        private void TXTDiscountPercent_Enter(object sender, EventArgs e)
        {
            TXTDiscountPercent.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
        }
        private void TXTDiscountPercent_Leave(object sender, EventArgs e)
        {
            TXTDiscountPercent.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }
        private void TXTHazinePercent_Enter(object sender, EventArgs e)
        {

            TXTHazinePercent.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
        }
        private void TXTHazinePercent_Leave(object sender, EventArgs e)
        {

            TXTHazinePercent.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        private void TXTReceptionSum_TextChanged(object sender, EventArgs e)
        {
            CalcRemFactor();
        }

        /// <summary>
        /// Highlight the visitor selector and select its text when it receives focus.
        /// </summary>
        private void TXTVisitor_Enter(object sender, EventArgs e)
        {
            try
            {
                TXTVisitor.BackColor = Color.Yellow;
                TXTVisitor.SelectAll();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void TXTVisitor_TextChanged(object sender, EventArgs e)
        {
            // The visitor label is refreshed only when a B1 visitor is assigned. With an empty
            // Guid the label keeps its text.
            if ((this.factor?.B1TafsilGuid ?? Guid.Empty) != Guid.Empty)
            {
                LBLVisitor.Text = TafsilBusiness.Get(ContextGuid, this.factor?.B1TafsilGuid ?? Guid.Empty)?.Name;
            }
        }

        /// <summary>
        /// Handler invoked when a visitor is selected in TXTVisitor (multi-UC) — assigns to order header B1 (visitor).
        /// This pattern shows how UI selection updates the business object relations (tafsil keys) directly.
        /// </summary>
        private Task TXTVisitor_SelectVisitor1(Guid visitorTafsilGuid)
        {
            try
            {
                // A failure here, for example when factor is null, is logged and not rethrown. The
                // returned task always completes.
                this.factor.B1TafsilGuid = visitorTafsilGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Other multi-selection handlers for additional Bazaryab/other entities (B2..B4).
        /// Each maps to the respective header column of OrderBusiness.
        /// </summary>
        private Task TXTVisitor_SelectVisitor2(Guid visitorTafsilGuid)
        {
            try
            {
                this.factor.B2TafsilGuid = visitorTafsilGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        private Task TXTVisitor_SelectVisitor3(Guid visitorTafsilGuid)
        {
            try
            {
                this.factor.B3TafsilGuid = visitorTafsilGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        private Task TXTVisitor_SelectVisitor4(Guid visitorTafsilGuid)
        {
            try
            {
                this.factor.B4TafsilGuid = visitorTafsilGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Allow editing the invoice number or date by clicking on the displayed fields.
        /// </summary>
        private async void lblDate_Click(object sender, EventArgs e)
        {
            // No cancellation token is passed, so changing the number or date has no timeout.
            await ChangeNumberOrDateAsync(CancellationToken.None);
        }
        private async void lblId2_Click(object sender, EventArgs e)
        {
            await ChangeNumberOrDateAsync(CancellationToken.None);
        }
        private async void lblSanadNo_Click(object sender, EventArgs e)
        {
            await ChangeNumberOrDateAsync(CancellationToken.None);
        }



        /// <summary>
        /// Main Print button handler:
        /// - Ensuring saved state before printing (prompt to save if changed)
        /// - Checking whether the invoice customer is a miscellaneous or cashier customer
        /// - Delegating to PrintAsync helper which performs reporting
        /// </summary>
        private async void btnPrint_Click(object sender, EventArgs e)
        {
            using JaegerMonitor j = new JaegerMonitor(nameof(btnPrint_Click), timeout: 60000);
            try
            {
                SetParentFocus();
                // A new invoice cannot be printed. Answering Yes only saves it, so the user
                // presses print again to get a printout.
                if (_order.ChangeStatus == EntityChangeSt.New)
                {
                    if (MessageBox.Show(this, "مایل به ثبت فاکتور هستید ؟",
                        "پیغام سیستم", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    {
                        BTNSave.PerformClick();
                        return;
                    }
                    this.ShowError("فاکتور تا زمانی که ثبت نشود قابل چاپ نیست");
                    return;
                }

                // Answering Yes saves and returns without printing. Answering No prints without
                // saving the pending edits.
                if (_changed && MessageBox.Show(this, "مایل به اعمال تغییرات هستید ؟",
                        "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                {
                    BTNSave.PerformClick();
                    return;
                }
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                // The invoice counts as miscellaneous when its customer is in the configured
                // miscellaneous-customer list or is the current cashier's own customer. The result
                // is passed to PrintAsync.
                bool damage = (await LocalSettingBusiness.GetSettingAsync(ContextGuid)).Customers.CustomerMotefaregheList.Contains(_order.GetTafsilGuid()) || _order.GetTafsilGuid() == await cashier.GetCusGuidAsync(EnSystem.Accounting);
                // _print is set before printing starts.
                _print = true;
                await PrintAsync(damage);
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// When the item grid receives focus, give focus back to the parent after a short delay.
        /// </summary>
        private async void DGrid_Enter(object sender, EventArgs e)
        {
            // After 500 ms, focus is handed back to the parent, so the grid does not keep keyboard
            // focus.
            await Task.Delay(500);
            SetParentFocus();
        }
        private void chbBackSell_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SetParentFocus();
                // The order takes the control's current FactorType, and listeners receive the
                // updated value.
                _order.FactorType = FactorType;
                OnFactorTypeChanged?.Invoke(_order.FactorType);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Quick-create customer from UI. Opens a dedicated customer create dialog and assigns newly created customer to the invoice.
        /// This pattern supports inline customer creation during invoice entry.
        /// </summary>
        private async void picInsertCustomer_Click(object sender, EventArgs e)
        {
            try
            {
                SetParentFocus();
                frmCustomerNewMaster fr = new frmCustomerNewMaster(ContextGuid, new CusBusiness(ContextGuid));
                if (fr.ShowDialog(this) == DialogResult.OK)
                {
                    // The newly created customer is assigned only when the dialog returns OK.
                    await SetCustomerAsync(fr.CurrentCustumerGuid, true);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Public entry to load a specific order into this control.
        /// Asks to save pending changes of the current invoice and then loads the provided OrderBusiness.
        /// </summary>
        public async Task SetOrderAsync(OrderBusiness _factor)
        {
            try
            {
                CashierBusiness cashierBusiness = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                UsersBusiness users = await cashierBusiness.GetUserAsync();

                if (_changed)
                {
                    switch (MessageBox.Show("مایل به اعمال تغییرات هستید؟", "خطا", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign))
                    {
                        case DialogResult.No:

                            break;
                        case DialogResult.Yes:
                            _reset = false;
                            BTNSave.PerformClick();
                            break;
                        case DialogResult.Cancel:
                            // On Cancel the current invoice stays loaded and BTNPre is enabled
                            // again.
                            BTNPre.Enabled = true;
                            return;
                    }
                }

                EnableItems();
                // A null order resets the form and shows 0 as the invoice id.
                if (_factor == null)
                {
                    await ResetFormAsync();
                    lblId2.Text = "0";
                    return;
                }

                _order = _factor;


                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(60000);
                CancellationToken cancellationToken = cancellationTokenSource.Token;
                await LoadFactorAsync(_order.Guid, cancellationToken);
                // A non-updatable invoice is locked and the method returns at this point.
                if (!await _order.CanUpdateAsync())
                {
                    DisableItem();
                    return;
                }
                // Loading fills the fields, which can raise change handlers such as
                // TXTHazine_TextChanged that set _changed. Clearing the flag afterwards marks the
                // loaded invoice as unmodified.
                _changed = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTVisitor_Leave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Dispose resources and detach event handlers to prevent leaks and duplicate handlers when the user control is disposed.
        /// Always unsubscribe events that were wired in constructor or runtime to avoid retained references.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // A second Dispose call returns here, so handlers are detached and components
                // disposed only once.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Detaching the handlers stops the grid and the customer control from calling back
                // into this disposed control.
                if (DGrid != null)
                    DGrid.OnChanged -= DGrid_OnChanged;

                if (ucCustomers1 != null)
                    ucCustomers1.SelectedGuidEvent -= UcCustomers1_SelectedGuidEvent;
                // components is null when the designer created no components.
                components?.Dispose();
                // The base class is disposed last, after the handlers are detached.
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
