/*
 * Records cash for the current factor and switches the factor's customer, as part of the UCFactor
 * control. SaveCashAsync does one of two things. If the cash button caption contains ویرایش, it
 * reopens the existing reception or pardakht in a frmKhazane dialog. Otherwise, for a non-empty
 * grid whose customer is not a credit customer, it creates the cash record, either through a form
 * or straight into the cash box, as local settings decide. ChangeCustomerAsync loads the new
 * customer, updates the order's tafsil and price type, then applies control changes on the UI
 * thread through BeginInvoke. A one-slot semaphore runs customer changes one at a time.
 */
using DevComponents.DotNetBar2.Rendering;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using FormCustom;
using FormCustom.CurrencyTextBox;
using Pos2PC;
using Serilog;
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using PacketParser.Utilities;

namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : UserControl, INpDisposable
    {
        /// <summary>
        /// Outcomes are gathered in ret instead of thrown: any exception is logged and added to
        /// ret. The cancellation token reaches only the direct-to-cash-box path.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveCashAsync(CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                SetParentFocus();
                // The caption and the literal both pass through FixString, so Contains compares
                // them in the same form.
                if (PacketParser.Text.FixString(BTNNaghd.Text).Contains(PacketParser.Text.FixString("ویرایش")))
                {
                    // Order factors are edited through their reception, and every other factor
                    // type through its pardakht; the two branches are otherwise identical.
                    if (_order.FactorType == Document.Order)
                    {
                        var reception = await _order.GetReceptionAsync(EnSystem.Dadsetan);
                        reception.ChangeStatus = EntityChangeSt.Details;
                        var khazaneForm = new AccountingUi.Khazane.frmKhazane(ContextGuid, reception, Access, false);
                        // An empty total becomes 0, so the dialog gets a numeric factor sum even
                        // before any rows are totalled.
                        khazaneForm.FactorSum = TXTTotalSum.Text == ""
                            ? 0
                            : PacketParser.Utilities.ParseToDecimal(TXTTotalSum.Text, 0, 0);
                        this.CheckVisibility();
                        // Only an OK result refreshes the displayed reception sum from the order.
                        if (khazaneForm.ShowDialog(this) == DialogResult.OK)
                        {
                            var fld = TXTReceptionSum;
                            fld.Value = await _order.ReceptionSumAsync(EnSystem.Dadsetan);
                        }

                        // This runs whatever the dialog returned, so the dialog's KhazaneItem
                        // replaces the order's reception after a cancel too. It must be read
                        // before the Dispose below.
                        _order.SetReception(khazaneForm.KhazaneItem);
                        khazaneForm.Dispose();
                    }
                    else
                    {
                        var pardakht = await _order.GetPardakhtAsync(EnSystem.Dadsetan);
                        pardakht.ChangeStatus = EntityChangeSt.Details;
                        var khazaneForm = new AccountingUi.Khazane.frmKhazane(ContextGuid, pardakht, Access, false);
                        khazaneForm.FactorSum = TXTTotalSum.Text == ""
                            ? 0
                            : PacketParser.Utilities.ParseToDecimal(TXTTotalSum.Text, 0, 0);
                        this.CheckVisibility();
                        // As in the reception branch, only OK refreshes the sum, and SetPardakht
                        // below runs either way.
                        if (khazaneForm.ShowDialog(this) == DialogResult.OK)
                        {
                            var fld = TXTReceptionSum;
                            fld.Value = await _order.PardakhtSumAsync(EnSystem.Dadsetan);
                        }

                        _order.SetPardakht(khazaneForm.KhazaneItem);
                        khazaneForm.Dispose();
                    }
                }
                else if (BTNNaghd.Enabled)
                {
                    if (DGrid.RowCount > 0)
                    {
                        // The button stays disabled while the awaits run, so repeated clicks are
                        // ignored. The finally block enables it again on every exit, including the
                        // early return for credit customers.
                        BTNNaghd.Enabled = false;
                        if (_order.GetTafsilGuid() != Guid.Empty)
                        {
                            var cus = await CusBusiness.GetAsync(ContextGuid, EnSystem.Dadsetan, _order.GetTafsilGuid());
                            // Credit customers get no cash record; ret is returned with nothing
                            // added.
                            if (cus?.IsEtebari is true)
                            {
                                BTNNaghd.Enabled = true;
                                return ret;
                            }
                        }
                        var tCnt = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                        // This local setting chooses between the reception form, whose result is
                        // merged into ret, and a direct cash-box entry.
                        if (tCnt.Factors.Sell_Resturan_ReceptionNaghdForm)
                        {
                            ret.AddReturnedValue(
                                await Rception_FormAsync());
                        }
                        else
                        {
                            await Reception_Naght2SandoghAsync(token);
                        }

                        // _reset is set only when the chosen path finishes without throwing.
                        _reset = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, ""); ret.AddReturnedValue(ex);
            }
            finally
            {
                BTNNaghd.Enabled = true;
                // If an error occurs on a new, unsaved order, the order's reception or pardakht is
                // cleared, so no half-made cash record stays attached to it.
                if (ret.HasError && _order.ChangeStatus == EntityChangeSt.New)
                {
                    if (_order.FactorType == Document.Order)
                    {
                        _order.SetReception(null);
                    }
                    else
                    {
                        _order.SetPardakht(null);
                    }
                }
                // The message box appears for errors, warnings or information alike, and is
                // skipped when ret is empty.
                if (ret.HasError || ret.HasWarning || ret.HasInformation)
                {
                    this.ShowReturnedSavedFuncInfoForUserControl(ret, "خطا در ذخیره فاکتور فروشگاهی");
                }
            }

            return ret;
        }
        /// <summary>
        /// One slot, so overlapping calls to ChangeCustomerAsync queue instead of interleaving
        /// their SetTafsilGuid calls and control updates.
        /// </summary>
        private SemaphoreSlim _changeCustomerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// مشتری فاکتور را تغییر می دهد و فیلدهای مربوط به مشتری را به روز می کند
        /// </summary>
        /// <param name="tafsilGuid">تفصیل جدید</param>
        /// <param name="updateCode">کد تفصیل نیز به روز شود</param>
        private async Task ChangeCustomerAsync(Guid tafsilGuid, bool updateCode = false)
        {
            try
            {

                await _changeCustomerSemaphore.WaitAsync();

                // Nothing changes when there is no order or the customer is already the same one.
                if (this._order is { } && this._order.GetTafsilGuid() != tafsilGuid)
                {
                    var strC = await CusBusiness.GetAsync(ContextGuid, EnSystem.Dadsetan, tafsilGuid);
                    // BeginInvoke needs a created window handle, so the method polls every 100 ms
                    // until one exists. It stops if the control is disposed first; that return
                    // still passes through finally and releases the semaphore.
                    while (this.IsDisposed == false && this.IsHandleCreated == false)
                        await Task.Delay(100);
                    if (this.IsDisposed) return;
                    // An unknown tafsil clears the order's customer and blanks every customer
                    // field, and disables the edit-customer button.
                    if (strC == null)
                    {
                        await this._order.SetTafsilGuid(Guid.Empty);
                        base.BeginInvoke(new Action(() =>
                            {
                                CMBtafsilName.SelectedIndex = -1;
                                CMBtafsilName.Text = null;
                                TXTAddress.Text = "";
                                TXTTel.Text = "";
                                TBTNEditMoshtari.Enabled = false;
                                UserName = "";
                            }
                        ));
                    }
                    else
                    {
                        await this._order.SetTafsilGuid(strC.Guid);
                        var cnt = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                        // Customers in CustomerMotefaregheList skip the counter list, price type
                        // and refresh steps, but still get their code updated when updateCode is
                        // set.
                        if (!cnt.Customers.CustomerMotefaregheList.Contains(strC.Guid))
                        {
                            var tafsilNumbers = await TafsilNumberBusiness.GetAsync(ContextGuid, strC.Guid);
                            var role = await strC.GetRoleAsync();
                            // The price type comes from the customer's role; if there is no role,
                            // NotInValue is used.
                            var res = await this._order.SetPriceTypeAsync(EnSystem.Dadsetan, role?.PriceType ?? EnPriceType.NotInValue, ReturnedState.Changed);
                            // The lookups are done before this point, so the delegate mostly just
                            // fills controls on the UI thread; the one extra step is a settings
                            // read.
                            base.BeginInvoke(new Func<Task>(async () =>
                            {
                                CmbCounter.ComboClear();
                                CmbCounter.AddData(tafsilNumbers.Select(x => new ComboBoxData(x.Guid, x.Name)), DisplayType.Name);
                                if (role != null)
                                {
                                    this.PriceType = role.PriceType;
                                }
                                TBTNEditMoshtari.Enabled = true;
                                TBTNRefreshHisab.PerformClick();
                                ResetColumnaIfInvalid();
                                if (res.HasError || res.HasWarning || res.HasInformation)
                                    this.ShowReturnedSavedFuncInfo(res, "خطا در تغییر مشتری");
                                var tCnt = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                                if (tCnt.FileAndMail.GoToFactorAfterCustomerSelect)
                                {
                                    // When the setting is on, focus moves to row 0, cell index 3,
                                    // and editing starts there. This needs the grid to have at
                                    // least one row.
                                    this.DGrid.CurrentCell = this.DGrid.Rows[0].Cells[3];
                                    this.DGrid.Rows[0].Cells[3].BeginEdit(true);
                                    SetParentFocus();
                                }
                            }));
                        }
                        if (updateCode)
                        {
                            // The tafsil is loaded outside the UI delegate, and only its Code is
                            // copied into NUDCode on the UI thread.
                            var tafsil = await strC.GetTafsilAsync(EnSystem.Dadsetan);
                            base.BeginInvoke(new Action(() =>
                            {
                                NUDCode.Value = tafsil.Code;
                            }
                            ));
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers never see a failed customer change.
                Log.Error(ex, "");
            }
            finally
            {
                _changeCustomerSemaphore.Release();
            }
        }
    }
}
