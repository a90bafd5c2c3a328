/*
 * Drives a sales-invoice editing control: navigation buttons load today's first or last order of
 * the current factor type, and SetOrderAsync loads an order handed in by a caller. Each of these
 * three paths first offers to save unsaved edits tracked by _changed, then calls EnableItems,
 * stores the order in _order, loads it with LoadFactorAsync under a 60-second token and calls
 * DisableItem when the order may not be updated. The other handlers keep the cost amount and
 * percent in step through _order, pick visitors, print, recolor focused fields, and detach event
 * subscriptions on Dispose.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using AccountingUi.factor.UC;
using Microsoft.Extensions.DependencyInjection;
using AccountingUi.Customers.Customers;
using Serilog;

namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : UserControl, INpDisposable
    {

        #region Event
        private async void BTNFirst_Click(object sender, EventArgs e)
        {
            // Errors are collected here rather than thrown; the finally block shows them only when
            // HasError is set, so it also runs on the early returns below.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                SetParentFocus();
                // Button states are set before the save prompt, so choosing Cancel below leaves
                // them changed even though no order is loaded.
                BTNPre.Enabled = false;
                BTNNext.Enabled = true;
                chbBackSell.Enabled = false;
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashier.GetUserAsync();
                // Yes sets _reset to false and raises the save button's Click handler before
                // navigating; No drops the edits; Cancel leaves the current order on screen.
                if (_changed)
                {
                    string message = "مایل به اعمال تغییرات هستید؟";
                    string title = "خطا";
                    MessageBoxButtons buttons = MessageBoxButtons.YesNoCancel;
                    DialogResult result = MessageBox.Show(Utilities.GetTranslate(message), Utilities.GetTranslate(title),
                                                          buttons, MessageBoxIcon.Exclamation,
                                                          MessageBoxDefaultButton.Button3,
                                                          MessageBoxOptions.RightAlign);
                    switch (result)
                    {
                        case DialogResult.Yes:
                            _reset = false;
                            BTNSave.PerformClick();
                            break;
                        case DialogResult.No:
                            break;
                        case DialogResult.Cancel:
                            return;
                    }
                }

                EnableItems();

                // Today's date at 00:00 with no time part, passed as the date bound for the
                // first-order lookup.
                DateTime date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                OrderBusiness o = await OrderBusiness.FirstOrderAsync(ContextGuid, _order.FactorType, date);
                // A null result and a result with an empty Guid both count as no order, which
                // resets the form and reports the message.
                if ((o?.Guid ?? Guid.Empty) == Guid.Empty)
                {
                    res.AddError(EnSystem.Factor, Utilities.GetTranslate("فاکتوری جهت نمایش وجود ندارد"));
                    await ResetFormAsync();
                    return;
                }

                _order = o;

                // The token cancels itself after 60000 ms, that is 60 seconds, bounding how long
                // LoadFactorAsync may take.
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(60000);
                CancellationToken cancellationToken = cancellationTokenSource.Token;

                await LoadFactorAsync(_order.Guid, cancellationToken);

                // The sum recalculation runs on the thread pool and is not awaited, so the
                // permission check below does not wait for it.
                Task task = Task.Run(async () => await Str_OnSumChanged(sender, e));

                // Orders that CanUpdateAsync rejects stay visible but are made read-only.
                if (!await _order.CanUpdateAsync())
                {
                    DisableItem();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError)
                {
                    this.ShowReturnedSavedFuncInfoForUserControl(res);
                }
            }
        }

        private async void BTNLast_Click(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                SetParentFocus();
                BTNPre.Enabled = true;
                BTNNext.Enabled = false;
                chbBackSell.Enabled = false;

                if (_changed)
                {
                    string message = "مایل به اعمال تغییرات هستید؟";
                    string title = "خطا";
                    MessageBoxButtons buttons = MessageBoxButtons.YesNoCancel;
                    DialogResult result = MessageBox.Show(Utilities.GetTranslate(message), Utilities.GetTranslate(title),
                                                          buttons, MessageBoxIcon.Exclamation,
                                                          MessageBoxDefaultButton.Button3,
                                                          MessageBoxOptions.RightAlign);
                    switch (result)
                    {
                        case DialogResult.Yes:
                            _reset = false;
                            BTNSave.PerformClick();
                            break;
                        case DialogResult.No:
                            break;
                        case DialogResult.Cancel:
                            return;
                    }
                }

                EnableItems();

                // Today at 23:59:59.999, the latest moment of the day, so orders from anywhere in
                // today qualify as the last one.
                DateTime date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59, 999);
                OrderBusiness o = await OrderBusiness.GetLastOrderAsync(ContextGuid, _order.FactorType, date);
                // A last order from an earlier day is discarded, so this button only ever shows an
                // order dated today.
                if (o != null && o.GetDate().Date != DateTime.Now.Date) o = null;
                if (o == null)
                {
                    res.AddError(EnSystem.Factor, Utilities.GetTranslate("فاکتوری جهت نمایش وجود ندارد."));
                    await ResetFormAsync();
                    return;
                }

                _order = o;

                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(60000);
                CancellationToken cancellationToken = cancellationTokenSource.Token;

                await LoadFactorAsync(_order.Guid, cancellationToken);

                // Unlike BTNFirst_Click, the sum recalculation is started here directly rather
                // than through Task.Run, and its task is not awaited.
                Str_OnSumChanged(sender, e);

                if (!await _order.CanUpdateAsync())
                {
                    DisableItem();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError)
                {
                    this.ShowReturnedSavedFuncInfoForUserControl(res);
                }
            }
        }

        private void TXTMaliat_TextChanged(object sender, EventArgs e)
        {
        }

        private async void BTNNew_Click(object sender, EventArgs e)
        {
            SetParentFocus();
            await Factor_NewAsync();
        }

        /// <summary>
        /// Return moves focus to the discount amount box and marks the key handled; Space runs
        /// KasreRialCalc instead.
        /// </summary>
        private void TXTDiscountPercent_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    TXTDiscount.Focus();
                }
                if (e.KeyCode == Keys.Space)
                {
                    KasreRialCalc();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTTotalSum_TextChanged(object sender, EventArgs e)
        {
            // Each change of the total refreshes the customer-facing display.
            SaveCustomerDisplay();
        }

        /// <summary>
        /// The percent and the amount boxes write into each other; the percent handler only acts
        /// while its box has focus, so text set by TXTHazine_TextChanged is not pushed back as user
        /// input.
        /// </summary>
        private void TXTHazinePercent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!TXTHazinePercent.Focused)
                {
                     return;
                }
                float hazinePercent;
                // A slash is replaced by a dot before parsing, so "12/5" reads as 12.5; unparsable
                // text yields 0.
                float.TryParse(TXTHazinePercent.Text.Replace("/", "."), out hazinePercent);
                // A percent above 100 is rejected by clearing the box, so _order receives an empty
                // percent string.
                if (hazinePercent > 100)
                {
                    TXTHazinePercent.Text = "";
                    hazinePercent = 0;
                }

                // The order turns the percent into an amount, and the amount box shows the result.
                _order.KerayePercentString = TXTHazinePercent.Text;
                TXTHazine.Text = _order.KerayeString;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This handler has no focus guard, so it also runs when the percent handler fills the
        /// amount box, and it writes the percent the order derives back into the percent box.
        /// </summary>
        private void TXTHazine_TextChanged(object sender, EventArgs e)
        {
            try
            {
                float hazine;
                float.TryParse(TXTHazine.Text.Replace("/", "."), out hazine);
                _order.KerayeString = TXTHazine.Text;
                TXTHazinePercent.Text = _order.KerayePercentString;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            // _changed is set after the try block, so it is raised even when the assignment to
            // _order throws.
            _changed = true;
        }

        /// <summary>
        /// Return moves focus to the amount box; Space runs AddRialCalc.
        /// </summary>
        private void TXTHazinePercent_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;
                    TXTHazine.Focus();
                }
                if (e.KeyCode == Keys.Space)
                {
                    AddRialCalc();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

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
            // Any change of the received sum recalculates the remaining balance of the invoice.
            CalcRemFactor();
        }

        #region Visitor
        private void TXTVisitor_Enter(object sender, EventArgs e)
        {
            try
            {
                // Selecting all text on entry lets the user type a new visitor over the old one.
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
            // The label shows the name of the first visitor slot on the order, not the typed text,
            // and only when the order exists and that slot holds a non-empty Guid.
            if (this.factor?.B1TafsilGuid != null && this.factor.B1TafsilGuid != Guid.Empty)
            {
                LBLVisitor.Text = TafsilBusiness.Get(ContextGuid, this.factor?.B1TafsilGuid ?? Guid.Empty)?.Name;
            }
        }

        /// <summary>
        /// The four SelectVisitor methods each write one visitor slot, B1 to B4, on the order,
        /// tagged with EnSystem.Factor.
        /// </summary>
        private async Task TXTVisitor_SelectVisitor1(Guid visitorTafsilGuid)
        {
            await this.factor.SetB1TafsilGuidAsync(visitorTafsilGuid, EnSystem.Factor);
        }

        private async Task TXTVisitor_SelectVisitor2(Guid visitorTafsilGuid)
        {
            await this.factor.SetB2TafsilGuidAsync(visitorTafsilGuid, EnSystem.Factor);
        }

        private async Task TXTVisitor_SelectVisitor3(Guid visitorTafsilGuid)
        {
            await this.factor.SetB3TafsilGuidAsync(visitorTafsilGuid, EnSystem.Factor);
        }

        private async Task TXTVisitor_SelectVisitor4(Guid visitorTafsilGuid)
        {
            await this.factor.SetB4TafsilGuidAsync(visitorTafsilGuid, EnSystem.Factor);
        }
        #endregion

        /// <summary>
        /// The date, number and document-number labels all open the same ChangeNumberOrDateAsync
        /// flow.
        /// </summary>
        private async void lblDate_Click(object sender, EventArgs e)
        {
            await ChangeNumberOrDateAsync();
        }

        private async void lblId2_Click(object sender, EventArgs e)
        {
            await ChangeNumberOrDateAsync();
        }

        private async void lblSanadNo_Click(object sender, EventArgs e)
        {
            await ChangeNumberOrDateAsync();
        }

        private async void btnPrint_Click(object sender, EventArgs e)
        {
            // The monitor wraps the whole print attempt and is disposed when the handler exits,
            // including on the early returns.
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    SetParentFocus();
                    // An order that is still new cannot be printed: Yes saves it and returns
                    // without printing, so a second click is needed to print; No shows an error.
                    if (_order.ChangeStatus == EntityChangeSt.New)
                    {
                        if (MessageBox.Show(this, Utilities.GetTranslate("مایل به ثبت فاکتور هستید ؟"), Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                        {
                            BTNSave.PerformClick();
                            return;
                        }
                        else
                        {
                            this.ShowError(Utilities.GetTranslate("فاکتور تا زمانی که ثبت نشود قابل چاپ نیست"), "خطا");
                            return;
                        }
                    }
                    // With unsaved edits, Yes saves and returns without printing; No prints the
                    // order with its edits not saved.
                    if (_changed && MessageBox.Show(this, Utilities.GetTranslate("مایل به اعمال تغییرات هستید ؟"), Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                    {
                        BTNSave.PerformClick();
                        return;
                    }
                    CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                    // The customer counts as default when it is in the configured list of
                    // miscellaneous customers or equals the cashier's own customer for
                    // EnSystem.Factor; PrintAsync receives this flag.
                    bool isDefaultCustomer = (await LocalSettingBusiness.GetSettingAsync(ContextGuid)).Customers.CustomerMotefaregheList.Contains(_order.GetTafsilGuid());
                    if (!isDefaultCustomer) isDefaultCustomer = _order.GetTafsilGuid() == await cashier.GetCusGuidAsync(EnSystem.Factor);
                    // _print is raised before PrintAsync so the rest of the control can tell a
                    // print is in progress.
                    _print = true;
                    await PrintAsync(isDefaultCustomer);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return;
                }
            }
        }

        /// <summary>
        /// Half a second after the grid gains focus, focus is handed back to the parent.
        /// </summary>
        private async void DGrid_Enter(object sender, EventArgs e)
        {
            await Task.Delay(500);
            SetParentFocus();
        }

        private void chbBackSell_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                SetParentFocus();
                // The control's FactorType is copied into the order first, so subscribers to
                // OnFactorTypeChanged see the updated value.
                _order.FactorType = FactorType;
                OnFactorTypeChanged?.Invoke(_order.FactorType);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void picInsertCustomer_Click(object sender, EventArgs e)
        {
            try
            {
                SetParentFocus();
                // The new-customer form is modal; only a confirmed dialog assigns the created
                // customer to the invoice.
                frmCustomerNewMaster frmCustomerNewMaster = new frmCustomerNewMaster(ContextGuid, new CusBusiness(ContextGuid));
                if (frmCustomerNewMaster.ShowDialog(this) == DialogResult.OK)
                {
                    await SetCustomerAsync(frmCustomerNewMaster.CurrentCustumerGuid, true);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Loads a caller-supplied order after offering to save pending edits; a null order clears
        /// the form and shows 0 as its number.
        /// </summary>
        public async Task SetOrderAsync(OrderBusiness _factor)
        {
            try
            {
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashier.GetUserAsync();


                if (_changed)
                {
                    string message = "مایل به اعمال تغییرات هستید؟";
                    string title = "خطا";
                    MessageBoxButtons buttons = MessageBoxButtons.YesNoCancel;
                    DialogResult result = MessageBox.Show(Utilities.GetTranslate(message), Utilities.GetTranslate(title),
                                                          buttons, MessageBoxIcon.Exclamation,
                                                          MessageBoxDefaultButton.Button3,
                                                          MessageBoxOptions.RightAlign);
                    switch (result)
                    {
                        case DialogResult.Yes:
                            _reset = false;
                            BTNSave.PerformClick();
                            break;
                        case DialogResult.No:
                            break;
                        case DialogResult.Cancel:
                            // Cancel re-enables the previous button and keeps the current order.
                            BTNPre.Enabled = true;
                            return;
                    }
                }

                EnableItems();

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

                // When the order may not be updated the method returns here, so _changed and the
                // form's changed flag are not cleared for a read-only order.
                if (!await _order.CanUpdateAsync())
                {
                    DisableItem();
                    return;
                }
                _changed = false;
                ((FormCustom.BaseForm)(this.FindForm())).IsFormContentsChanged = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void chbSearchBasedOnPeopleCount_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Only a change made by the user counts: the checkbox must be visible, enabled and
                // focused, so programmatic changes are ignored.
                if (!chbSearchBasedOnPeopleCount.Visible ||
                    !chbSearchBasedOnPeopleCount.Enabled ||
                    !chbSearchBasedOnPeopleCount.Focused)
                    return;

                // The quantity becomes the people filter when checked, for example 4; when
                // unchecked the filter is 0.
                int peopleCount = (int)ucNumericUpDown1.Quantity;
                if (!chbSearchBasedOnPeopleCount.Checked) 
                    peopleCount = 0;

                // Any search still running is cancelled before a new one starts, so only the
                // latest request can finish.
                _placementSearchToken?.Cancel();

                _placementSearchToken = new CancellationTokenSource(60000);
                var token = _placementSearchToken.Token;

                // The placement search runs on the thread pool without being awaited and stops
                // after 60 seconds through its token.
                Task.Run(() => ucPlacement1.SetPeopleCountAsync(peopleCount, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // _isDisposed makes repeated Dispose calls do nothing after the first.
                if (_isDisposed) return;

                _isDisposed = true;

                // Handlers are detached before the components are disposed, so child controls stop
                // raising events into this instance.
                if (DGrid is not null) DGrid.OnChanged -= DGrid_OnChanged;

                if (ucCustomers1 != null)
                    ucCustomers1.SelectedGuidEvent -= UcCustomers1_SelectedGuidEvent;

                if (ucPlacementOrderRelation1 != null)
                {
                    ucPlacementOrderRelation1.OnSettlement -= UcPlacementOrderRelation1_OnSettlement;
                    ucPlacementOrderRelation1.OnEditRequest -= UcPlacementOrderRelation1_OnEditRequest;
                }

                if (ucNumericUpDown1 is not null)
                    ucNumericUpDown1.OnValueChanged -= UcNumericUpDown1_OnValueChanged;

                components?.Dispose();

                // Exceptions from disposal are logged and not rethrown, so closing the form is not
                // interrupted.
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

    }
}
