/*
 * Part of the sale invoice control: it picks the customer, sets discounts and taxes, fills
 * rounding amounts, refreshes the customer display, shows the remaining balance, records scale
 * references and steps between invoices. A customer comes either from the customer dialog or from
 * the typed code, which starts two cancellable background jobs: a suggestion list and a direct
 * lookup. The discount percent and discount amount boxes each write to _order and then show the
 * value _order works out for the other box. Many actions first call SetParentFocus to give focus
 * back to the host FRMSell form. Most methods catch exceptions and log them with Serilog instead
 * of passing them on.
 */
using AccountingUi.Customers.Customers;
using AccountingUi.Movement.Forms;
using AccountingUi.Order;
using AccountingUi.Order.Manages;
using AccountingUi.order.uc;
using AccountingUi.Sell_.Forms;
using AccountingUi.factor;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Sell;
using Models;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Cache;
using AccountingUi.Desc;
using FormCustom.Reports;
using ScaleUi_CSharp.Entities.Reports;
namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : UserControl, INpDisposable
    {
        #region Methods
        public async Task ChangeCustAsync()
        {
            try
            {
                SetParentFocus();
                FrmCustomerMainNew frm = new FrmCustomerMainNew(ContextGuid,
                    Access);
                this.CheckVisibility(nameof(ChangeCustAsync));
                // A cancelled dialog or an empty SelectedGuid leaves the current customer
                // unchanged.
                if (frm.ShowDialog(this) != DialogResult.OK || frm.SelectedGuid == Guid.Empty) return;
                await SetCustomerAsync(frm.SelectedGuid, force: true);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// T is the value and type picks its target (1 to 6, see case labels); any other type does
        /// nothing. Values stored as strings have '.' replaced by '/', the decimal separator the
        /// discount handlers below turn back into '.' when parsing.
        /// </summary>
        public async Task Change_Discount_MaliatAsync(decimal T, int type)
        {
            try
            {
                var te = await LocalSettingBusiness.GetSettingAsync(ContextGuid, default);

                SetParentFocus();
                switch (type)
                {
                    case 1: //تخفیف درصدی
                        // Cases 1 and 2 go through the text boxes; the amount box's TextChanged
                        // handler has no focus check, so it writes the value into _order.
                        TXTDiscountPercent.Text = T.ToString();
                        break;

                    case 2: //تخفیف کلی

                        TXTDiscount.Text = T.ToString();
                        break;

                    case 3: //تخفیف جزئی

                        // No row is selected, so there is nothing to discount.
                        if (DGrid.Current == null) return;
                        await DGrid.Current.SetDiscountPersentStringAsync(EnSystem.Acc,
                            T.ToString().Replace(".", "/"), default, "");
                        break;

                    case 4: //تخفیف جزئی ریالی

                        if (DGrid.Current == null) return;
                        var FaktoriQty = DGrid.Current.Quantity;
                        var FaktoriPrice = DGrid.Current.Price;
                        var FaktoriAsl = Math.Round(FaktoriQty * FaktoriPrice, 0);
                        // Turns a rial discount into a percent of the row's base amount. For
                        // example, quantity 2 at price 50,000 gives a base of 100,000, and T =
                        // 5,000 gives 5,000 * 100 / 100,000 = 5.00 percent. A zero base throws
                        // DivideByZeroException, which the catch logs.
                        var Taf = Math.Round(T * 100 / FaktoriAsl, 2);
                        await DGrid.Current.SetDiscountPersentStringAsync(EnSystem.Acc,
                            Taf.ToString().Replace(".", "/"), default, "");
                        break;

                    case 5: //مالیات کلی

                        // The overall tax percent is written onto every item of the order.
                        foreach (var VARIABLE in _order.ListKala)
                        {
                            VARIABLE.TaxPercentString = T.ToString().Replace(".", "/");
                        }

                        break;

                    case 6: //مالیات جزئی
                        // Only the selected row gets this tax percent.
                        DGrid.Current.TaxPercentString = T.ToString().Replace(".", "/");
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void Change_Desc(string desc)
        {
            try
            {
                SetParentFocus();
                TXTDescription.Text = desc;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Rounds the invoice down to a multiple of the KasreRial setting by putting the remainder
        /// into the discount box. It runs only when the setting is positive and no discount has
        /// been typed, so it never overwrites a discount the user entered.
        /// </summary>
        private void KasreRialCalc()
        {
            try
            {
                decimal remRial = EntityCache.Business.LocalSettingBusiness
                      .GetSetting(ContextGuid, default)
                      .Factors.KasreRial; ;
                if (remRial <= 0 ||
                    TXTDiscount.Text != "") return;
                decimal sum = default;
                if (TXTSum.Text != "")
                    sum = TXTSum.Value;
                if (TXTDiscount.Text != "")
                    sum += TXTDiscount.Value;
                // For example, KasreRial 1,000 and sum 123,450 give a remainder of 450, which
                // becomes the discount and brings the invoice to 123,000. An exact multiple gives
                // 0 and leaves the box empty.
                decimal Mod = Math.Round(sum % remRial);
                if (Mod > 0)
                    TXTDiscount.Value = Mod;

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }


        }

        /// <summary>
        /// Rounds the invoice up to a multiple of the AddHazine setting by filling the cost box
        /// with the missing amount. It runs only when the setting is positive and the cost box is
        /// empty.
        /// </summary>
        private void AddRialCalc()
        {
            try
            {
                decimal amd = EntityCache.Business.LocalSettingBusiness
                    .GetSetting(ContextGuid, default)
                    .Factors.AddHazine;
                if (amd > 0 && TXTHazine.Text == "")
                {
                    decimal sum = default;
                    if (TXTSum.Text != "") sum = TXTSum.Value;
                    decimal Mod = Math.Round(sum % amd);
                    if (Mod <= 0) return;
                    // For example, AddHazine 1,000 and sum 123,450 give a remainder of 450, so the
                    // cost is 1,000 - 450 = 550 and the total becomes 124,000. An exact multiple
                    // returns before this point.
                    Mod = amd - Mod;
                    TXTHazine.Value = Mod;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }


        }

        /// <summary>
        /// Does nothing unless CustomerDisplay.exe is in the startup folder. Otherwise it writes
        /// the grand total to CustomerDisplay.txt next to it, ends every process whose name
        /// contains "customerdisplay" (case-insensitive) and starts the executable again.
        /// </summary>
        private void SaveCustomerDisplay()
        {
            try
            {
                string xx = System.Windows.Forms.Application.StartupPath + @"\CustomerDisplay.exe";
                if (!File.Exists(xx)) return;
                File.WriteAllText(System.Windows.Forms.Application.StartupPath + "\\CustomerDisplay.txt", TXTTotalSum.Value.ToString());

                foreach (Process clsProcess in Process.GetProcesses())
                {
                    if (clsProcess.ProcessName.ToLower().Contains("CustomerDisplay".ToLower()))
                    {
                        clsProcess.Kill();
                    }
                }

                Process.Start(xx);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }


        }

        public bool DescriptionFocus() => TXTDescription.Focused;

        /// <summary>
        /// True only when the change flag is set and the order has at least one item; a null order
        /// or item list counts as unchanged.
        /// </summary>
        public bool Changed() => _changed && (_order?.ListKala?.Any() ?? false);

        private void CalcRemFactor()
        {
            try
            {
                // Remaining = total - received, shown with thousands separators and no decimals. A
                // negative result means more was received than owed, and the label turns red.
                TXTMande.Text = (TXTTotalSum.Value - TXTReceptionSum.Value).ToString("N0");
                lblMande.ForeColor = TXTTotalSum.Value - TXTReceptionSum.Value < 0 ? Color.Red : Color.Black;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        /// <summary>
        /// Links each scale factor in _listScaleFactors to the saved order through the reports
        /// service. It does nothing without the service, without scale factors, or when the order
        /// is null or has no Guid yet.
        /// </summary>
        private async Task SaveScaleFactorRefrencesAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {

                if (reportsService == null) return;
                if (this._listScaleFactors != null
                    && this._listScaleFactors.Count > 0
                    && _order != null
                    && _order.Guid != Guid.Empty)
                {

                    // The order's date, full name and second id are read again for every scale
                    // factor and sent with it.
                    foreach (var item in this._listScaleFactors)
                        await reportsService.ACC_InsertRegisterInfoAsync(item, _order.Guid, _order.GetDate(),
                            await _order.GetFullNameAsync(EnSystem.Acc, "", default), await _order.GetId2Async(EnSystem.Acc, "", default));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #region Events

        private void TxtCode_TextChanged(object sender, System.EventArgs e)
        {
            using var monotor = new JaegerMonitor();
            try
            {
                // Reacts only while the code box has focus, so text written into it by code while
                // focus is elsewhere starts no search.
                if (!TxtCode.Focused) return;

                // Cancels the previous suggestion search so only the latest text is used. Each new
                // search gets a 60-second timeout.
                _customerSearchToken?.Cancel();
                _customerSearchToken = new CancellationTokenSource(60000);
                var token = _customerSearchToken.Token;
                // Fills the suggestion list on the thread pool without awaiting it, so typing is
                // never blocked.
                Task.Run(() => ucCustomers1.LoadDataAsync(ContextGuid, TxtCode.Text, token));

                _customerGetToken?.Cancel();
                _customerGetToken = new CancellationTokenSource(60000);
                var token2 = _customerGetToken.Token;
                // A separate token lets the direct lookup by numeric code be cancelled on its own;
                // it also runs without being awaited.
                _ = GetCustomerByCodeAsync(TxtCode.Text.ParseToLong(), token2);
            }
            catch (Exception ex)
            { Serilog.Log.Error(ex, ""); }
        }

        /// <summary>
        /// Unlike ChangeCustAsync, only the dialog result is checked here, and SelectedGuid is
        /// passed on as it is.
        /// </summary>
        private async void BTNCustomer_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                SetParentFocus();

                FrmCustomerMainNew frm = new FrmCustomerMainNew(ContextGuid,
                    Access);
                this.CheckVisibility(nameof(BTNCustomer_Click));
                if (frm.ShowDialog(this) != DialogResult.OK) return;
                await SetCustomerAsync(frm.SelectedGuid, force: true);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// The radio button works as a one-shot button that puts its caption into the description.
        /// Unchecking it raises CheckedChanged once more; that nested call finds it already
        /// unchecked and only writes the same text, so the button never stays selected.
        /// </summary>
        private void RBtnPeyk_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                SetParentFocus();
                RBtnPeyk.Checked = false;
                TXTDescription.Text = RBtnPeyk.Text;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Same one-shot behaviour as RBtnPeyk, using this button's caption.
        /// </summary>
        private void RBtnSalon_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                SetParentFocus();
                RBtnSalon.Checked = false;
                TXTDescription.Text = RBtnSalon.Text;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Same one-shot behaviour as RBtnPeyk, using this button's caption.
        /// </summary>
        private void RBtnOut_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                SetParentFocus();
                RBtnOut.Checked = false;
                TXTDescription.Text = RBtnOut.Text;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Leaving the totals area only moves focus back to the item grid.
        /// </summary>
        private void BTNExit_Click(object sender, EventArgs e)
        {
            DGrid.Focus();
        }

        private async void BTNNaghd_Click(object sender, EventArgs e)
        {
            await SaveCashAsync();
        }


        private async void BTNSave_Click_1(object sender, EventArgs e)
        {
            await SaveAndPrintAsync();
        }

        /// <summary>
        /// Prints the current order as a sales or sales-return document, using the customer details
        /// as shown in the text boxes. The owner form must be a CacheBaseForm; any other form type
        /// throws InvalidCastException, which the catch logs.
        /// </summary>
        private async Task PrintAsync(bool isCustomerMotefareqe)
        {
            using var monotor = new JaegerMonitor();
            try
            {
                await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                StiType type = StiType.Sales;
                // Only a sale return changes the report type; every other factor type prints as a
                // sale.
                if (_order.FactorType == Document.SaleReturn)
                    type = StiType.SalesReturn;

                await clsOrder.PrintAsync(new OrderPrintConfig()
                {
                    Address = TxtAddress.Text,
                    ContextGuid = ContextGuid,
                    Format = null,
                    IsCustomerMotefareghe = isCustomerMotefareqe,
                    IsDesignMode = false,
                    Mobile = TxtMob1.Text,
                    Name = TxtCustomer.Text,
                    Order = _order,
                    Owner = (CacheBaseForm)this.FindForm(),
                    Print = _print,
                    Tell = TxtTel.Text,
                    Type = type
                });
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        #endregion

        #region Events2

        /// <summary>
        /// Gives focus back to the host form's main text box. It does nothing when the control has
        /// no form, and the exact type check means forms derived from FRMSell are not matched.
        /// </summary>
        private void SetParentFocus()
        {
            try
            {
                Form f = this.FindForm();
                if (f == null) return;
                if (f.GetType() == typeof(FRMSell))
                {
                    ((FRMSell)f).SetTextFocus();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void TxtTakhfif_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs only while the user types in the percent box, so text set by code, such as
                // the mirrored value from the amount box, does not feed back into _order here.
                if (!TXTDiscountPercent.Focused)
                    return;
                // '/' is the decimal separator in the box, so "12/5" parses as 12.5. Text that
                // does not parse gives 0.
                float.TryParse(TXTDiscountPercent.Text.Replace("/", "."), out float m);
                // A percent above 100 clears the box and counts as 0.
                if (m > 100)
                {
                    TXTDiscountPercent.Text = "";
                    m = 0;
                }

                // The raw text goes to the order even when it is 0 or cannot be parsed. Only a
                // percent in (0, 100] copies the discount amount the order works out back into the
                // amount box.
                _order.DiscountPercentString = TXTDiscountPercent.Text;
                if (m > 0 && m <= 100)
                    TXTDiscount.Text = _order.DiscountString;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void TXTDiscount_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // There is no focus check here, so amounts set by code, such as by KasreRialCalc
                // or Change_Discount_MaliatAsync, also reach _order. A positive amount shows the
                // matching percent in the percent box.
                float.TryParse(TXTDiscount.Text.Replace("/", "."), out float d);
                _order.DiscountString = TXTDiscount.Text;
                if (d > 0)
                    TXTDiscountPercent.Text = _order.DiscountPercentString;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

            // Set after the try block, so the invoice counts as changed even if updating the
            // discount failed.
            _changed = true;
        }


        private void TxtCustomer_Enter(object sender, EventArgs e)
        {
            try
            {
                _customerSearchToken?.Cancel();
                _customerSearchToken = new CancellationTokenSource(60000);
                var token = _customerSearchToken.Token;

                // The suggestion search uses the code box's text, not the name box's, and cancels
                // any search still running.
                Task.Run(() => ucCustomers1.LoadDataAsync(ContextGuid, TxtCode.Text, token));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void TxtCustomer_Leave(object sender, EventArgs e)
        {
            // The list stays visible when focus has moved into it, so the user can pick from it
            // with the keyboard.
            if (ucCustomers1.Focused == true) return;
            ucCustomers1.Visible = false;
        }

        private async void UcCustomers1_SelectedGuidEvent(object sender, Guid guid)
        {
            try
            {
                await SetCustomerAsync(guid, true);
                // After a pick, Tab moves on to the next field and the invoice is marked as
                // changed.
                SendKeys.Send("{Tab}");
                _changed = true;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void ucCustomers1_Leave(object sender, EventArgs e)
        {
            // Moving back to the code box keeps the list open; leaving elsewhere hides it and
            // gives focus back to the host form.
            if (TxtCode.Focused == true) return;
            ucCustomers1.Visible = false;
            SetParentFocus();
        }

        private async void TxtCode_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Down moves into a visible suggestion list, and Return does the same when there
                // are several matches to choose from. Return with one match or none just hides the
                // list.
                if (e.KeyCode == Keys.Down && ucCustomers1.Visible == true)
                {
                    ucCustomers1.Focus();
                    return;
                }

                if (e.KeyCode == Keys.Return && ucCustomers1.Count > 1)
                {
                    ucCustomers1.Focus();
                    return;
                }

                if (e.KeyCode == Keys.Return && ucCustomers1.Count <= 1)
                {
                    ucCustomers1.Visible = false;
                    return;
                }

                if (e.KeyCode == Keys.F7)
                {
                    // F7 edits the order's current customer and needs a customer name to be shown.
                    // After the editor closes with OK, the code box gets the customer's code.
                    if (TxtCustomer.Text.Trim() == "") return;
                    string _ContextGuid = ContextGuid;
                    var get = await EntityCache.Business.CusBusiness.GetAsync(ContextGuid, EnSystem.Acc, _order.GetTafsilGuid(), default, "");
                    frmCustomerNewMaster frm = new frmCustomerNewMaster(_ContextGuid, get);
                    this.CheckVisibility(nameof(TxtCode_KeyDown));
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        TxtCode.Text = (await frm.Str.GetCodeAsync(EnSystem.Acc, "")).ToString();
                    }
                }
                else if (e.KeyCode == Keys.Insert)
                {
                    // Insert opens the same editor for a new customer. Its code goes into the code
                    // box, which starts a lookup if the box still has focus.
                    frmCustomerNewMaster frm = new frmCustomerNewMaster(ContextGuid, new CusBusiness(ContextGuid));
                    this.CheckVisibility(nameof(TxtCode_KeyDown));
                    if (frm.ShowDialog(this) == DialogResult.OK)
                        TxtCode.Text = (await frm.Str.GetCodeAsync(EnSystem.Acc, "")).ToString();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// False while any listed input field has focus (the code box whatever its Enabled state,
        /// the others only when enabled), so a Delete key press there stays in the field.
        /// </summary>
        public bool ChangeFocusAfterPressDelete
        {
            get
            {
                if (TxtCode.Focused) return false;
                if (TxtCustomer.Focused && TxtCustomer.Enabled) return false;
                if (TxtTel.Focused && TxtTel.Enabled) return false;
                if (TxtMob1.Focused && TxtMob1.Enabled) return false;
                if (TxtAddress.Focused && TxtAddress.Enabled) return false;
                if (TXTVisitor.Focused && TXTVisitor.Enabled) return false;
                if (TXTDescription.Focused && TXTDescription.Enabled) return false;
                if (TXTDiscountPercent.Focused && TXTDiscountPercent.Enabled) return false;
                if (TXTDiscount.Focused && TXTDiscount.Enabled) return false;
                if (TXTHazinePercent.Focused && TXTHazinePercent.Enabled) return false;
                if (TXTHazine.Focused && TXTHazine.Enabled) return false;

                return true;
            }
        }

        private async void ucCustomers1_VisibleChanged(object sender, EventArgs e)
        {
            // Runs both when the list appears and when it hides. Each time a customer is selected
            // in it, that customer is applied with force.
            if (ucCustomers1.SelectedCustomer != null)
                await SetCustomerAsync(ucCustomers1.SelectedCustomer.Guid, force: true);
        }

        /// <summary>
        /// Selects all text and marks the entered box yellow; the leave handler turns it white
        /// again.
        /// </summary>
        private void TxtCustomer_Enter_1(object sender, EventArgs e)
        {
            (sender as TextBox).SelectAll();
            (sender as TextBox).BackColor = Color.Yellow;
        }

        private void TxtCustomer_Leave_1(object sender, EventArgs e)
        {
            (sender as TextBox).BackColor = Color.White;
        }

        private void TxtCustomer_KeyDown(object sender, KeyEventArgs e)
        {
            // In these boxes Return acts as Tab and moves to the next field.
            if (e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
            }
        }

        private void TxtTel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
            }
        }

        private void TxtMob1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
            }
        }

        private void TxtAddress_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
            }
        }

        #endregion

        private async void BTNPre_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                SetParentFocus();
                // The button disables itself while a load runs, so repeated clicks start nothing,
                // and Next is enabled again since there is now a later invoice to go to.
                if (!BTNPre.Enabled) return;
                BTNPre.Enabled = false;
                BTNNext.Enabled = true;
                var fux = PreFactorAsync();
                // The waiter shows the loading message over this control while the task runs; the
                // task's result is then collected.
                new FormCustom.Waiting.Waiter("در حال بارگذاری فاکتور ...", this, fux, true);
                res.AddReturnedValue(await fux);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                BTNPre.Enabled = true;
                // The button is enabled again in every case. A message is shown only when the load
                // or a caught exception left an error, warning or information.
                if (res.HasError || res.HasWarning || res.HasInformation)
                {
                    this.ShowReturnedSavedFuncInfoForUserControl(res);
                }
            }
        }

        /// <summary>
        /// Mirror of BTNPre_Click for the next invoice: it disables itself, enables Previous, loads
        /// behind the waiter and shows any messages.
        /// </summary>
        private async void BTNNext_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                SetParentFocus();
                if (!BTNNext.Enabled) return;
                BTNNext.Enabled = false;
                BTNPre.Enabled = true;
                var fux = NextFactorAsync();
                new FormCustom.Waiting.Waiter("در حال بارگذاری فاکتور ...", this, fux, true);
                res.AddReturnedValue(await fux);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                BTNNext.Enabled = true;
                if (res.HasError || res.HasWarning || res.HasInformation)
                {
                    this.ShowReturnedSavedFuncInfoForUserControl(res);
                }
            }

        }
    }
}
