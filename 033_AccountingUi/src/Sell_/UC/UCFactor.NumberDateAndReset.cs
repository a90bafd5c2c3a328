/*
 * Handles four steps of the sales invoice control, all working on the shared `_order` and on the
 * `_changed` and `_reset` flags. Changing the invoice number or date either applies the new values
 * to the order, its payment and receipt, or switches the control to another invoice that already
 * uses that number. Resetting asks about unsaved edits and then clears the form. Recalculating one
 * line item fetches product data in the background, then reprices it, clamps its stock bounds and
 * refreshes the grid and totals on the UI thread. Before saving, the header fields are checked and
 * copied from the text boxes into `_order`.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using AccountingUi;
using AccountingUi.Accounting.Pardakht;
using AccountingUi.Accounting.Reception;
using AccountingUi.accShopping;
using AccountingUi.Common;
using AccountingUi.factor;
using AccountingUi.Properties;
using AccountingUi.Sell_.UC.Ekdary;
using AccountingUi.Sell_;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Microsoft.VisualBasic;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Accounting.Model;
using PacketParser.Entities.Customers;
using PacketParser.Entities.Interfaces;
using PacketParser.Models;
using PacketParser.Packet;
using PacketParser.Settings.Accounting;
using EntityCache;
using EntityCache.Biz.Accounting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Customers;
using EntityCache.Business.InventoryEntityCache;
using EntityCache.Business.Services;
using FormCustom;
using Modem;
using PayamakUi.Safir;
using PayamakUi.Users;
using SellPublicInFunction.Com;
using Serilog;
using Telerik.WinControls.UI;
using TimeAttendanceDAL;
using Utilities = FormCustom.Utilities;

namespace AccountingUi.Sell_.UC;

public partial class UCFactor : UserControl, INpDisposable
{
    /// <summary>
    /// Exceptions are only logged, so callers never see a failure and the form keeps whatever
    /// values were already applied.
    /// </summary>
    public async Task ChangeNumberOrDateAsync(CancellationToken token = default(CancellationToken))
    {
        using JaegerMonitor _ = new JaegerMonitor("ChangeNumberOrDateAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Sell_\\UC\\UCFactor.cs");
        try
        {
            string _contextGuid = ContextGuid;
            System.Guid _guid = _order.Guid;
            FRMChangeNumDate frm = await FRMChangeNumDate.GetFactoryAsync(_contextGuid, _guid, await _order.GetId2Async(EnSystem.Accounting), _order.SanadNo, _order.GetDate(), _order.FactorType);
            Utilities.CheckVisibility(this, "ChangeNumberOrDateAsync");
            // Any result other than OK leaves the order unchanged.
            if (frm.ShowDialog((IWin32Window)this) != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            int id2 = frm.Id2;
            DateTime dateM = frm.GetDateM();
            // Looks up which sell invoice of the same factor type already holds the chosen number;
            // Empty means none does.
            System.Guid existingGuid = await OrderBusiness.GetById2Async(context: ContextGuid, factorType: _order.FactorType, isSell: true, id2: id2, token: token);
            // The new values are applied when no other invoice has the number, when the match is
            // this invoice, or when the user does not answer Yes. Only a Yes switches to the other
            // invoice.
            if (existingGuid == System.Guid.Empty || existingGuid == _order.Guid || new FrmShowErrorMessage(ContextGuid, "فاکتور دیگری با همین شماره از قبل در سیستم ثبت شده است. \r\n آیا مایل به مشاهده آن هستید؟", "پیغام سیستم", MessageBoxButtons.YesNo).ShowDialog((IWin32Window)this) != System.Windows.Forms.DialogResult.Yes)
            {
                _order.SetId2(id2);
                await _order.SetDateAsync(dateM);
                lblId2.Text = id2.ToString();
                // The linked payment and receipt are moved to the new date as well, so they stay
                // in step with the invoice. Either may be null, and then it is skipped.
                PardakhtBusiness pardakhtBusiness = await _order.GetPardakhtAsync(EnSystem.Accounting);
                ReceptionBusiness receptionBusiness = await _order.GetReceptionAsync(EnSystem.Accounting);
                if (pardakhtBusiness != null)
                {
                    pardakhtBusiness.Date = dateM;
                }
                if (receptionBusiness != null)
                {
                    receptionBusiness.Date = dateM;
                }
                lblDate.Text = Calendar.MiladiToShamsi(_order.GetDate());
                _order.SanadNo = frm.SanadNo;
                // A positive document number shows the value from GetSanadNumberAsync, while zero
                // or less shows "---".
                lblSanadNo.Text = ((frm.SanadNo > 0) ? (await _order.GetSanadNumberAsync()).ToString() : "---");
            }
            else
            {
                // Before leaving this invoice, unsaved edits may be saved. Only Yes saves, and
                // `_reset` is cleared before the save click. No and Cancel both skip saving, but
                // the other invoice is still loaded.
                if (_changed)
                {
                    System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show("مایل به اعمال تغییرات هستید؟", "خطا", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button3, System.Windows.Forms.MessageBoxOptions.RightAlign);
                    if (dialogResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        _reset = false;
                        BTNSave.PerformClick();
                    }
                }
                await LoadFactorAsync(existingGuid, token);
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// Returns false when the user cancels or an error occurs, and true once the form has been
    /// reset. Callers can use this to decide whether to go on.
    /// </summary>
    private async Task<bool> ResetCommandAsync()
    {
        try
        {
            chbBackSell.Enabled = true;
            // The prompt appears only when there are edits and at least one line item. An empty
            // invoice is reset without asking.
            if (_changed && _order?.ListKala?.Any() == true)
            {
                // The third button, Cancel, is the default, so pressing Enter aborts the reset.
                System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show("مایل به اعمال تغییرات هستید؟", "خطا", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button3, System.Windows.Forms.MessageBoxOptions.RightAlign);
                switch (dialogResult)
                {
                    // No discards the edits, and Yes saves them before the reset goes ahead.
                    case System.Windows.Forms.DialogResult.No:
                        break;
                    case System.Windows.Forms.DialogResult.Yes:
                        BTNSave.PerformClick();
                        break;
                    case System.Windows.Forms.DialogResult.Cancel:
                        return false;
                }
            }
            await ResetFormAsync();
            return true;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            return false;
        }
    }

    /// <summary>
    /// Product info is awaited off the UI thread, and cancellation and disposal are checked again
    /// after the await. All grid and line changes then run inside BeginInvoke on the control's
    /// thread.
    /// </summary>
    async Task InnerPerformAction(OrderDetailBusiness sender, CancellationToken token)
    {
        try
        {
            if (sender == null || token.IsCancellationRequested || IsDisposed)
            {
                return;
            }
            // Both stay zero and are passed as zero to CheckPricingRule.
            decimal unitPrice = default(decimal);
            decimal discountPrice = default(decimal);
            decimal _total = _order?.ListKala?.Sum((OrderDetailBusiness q) => q.Quantity) ?? 0m;
            if (sender == null || token.IsCancellationRequested || IsDisposed)
            {
                return;
            }
            ProductCompactBusiness prd = await sender.GetPrdInfoAsync(EnSystem.Accounting, token);
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            BeginInvoke((Action)delegate
            {
                if (sender != null)
                {
        // The line is marked as discounted after purchase unless it already was; the checkbox
        // forces this on.
        bool flag = !sender.IsShoppingAfterDiscount;
                    if (chbAddDiscountToAfter.Checked)
                    {
                        flag = true;
                    }
                    decimal num = default(decimal);
                    // While `_reset` is set, the existing discount is ignored and no repricing
                    // takes place.
                    if (!_reset)
                    {
                        num = sender.Discount;
                    }
                    sender.IsShoppingAfterDiscount = flag;
                    // The discount is folded into the unit price and the line discount is set to
                    // zero. For example, UnitPrice 1000 with Discount 200 on Quantity 4 becomes a
                    // unit price of 950. `_flgReCalculate` then asks the order to recompute.
                    if (num > 0m && flag)
                    { 
                        sender.SetPrdQuantity(sender.Quantity, custMode, sender.Little, sender.UnitPrice - (sender.Discount / sender.Quantity), 0m, vat, subCusCode, hasSumOfYear: false);
                        _order._flgReCalculate = true;
                    }
                    // The last argument is true only when the line belongs directly to this order
                    // rather than to another parent.
                    sender.CheckPricingRule(custMode, unitPrice, discountPrice, _order.ListKala.Count == 1, listDaramadProduct, vat, _tedadeBargeshti, pubPrd[sender.PrdGuid], sender.ParentGuid == _order.Guid);
                    // When RecPrd reports true, stock is reloaded for the order date and current
                    // customer type. The stock bounds are reset, with StokMax taken from StokMin
                    // and StokVal from Stok, before the product overload of RecPrd runs.
                    if (RecPrd(sender))
                    {
                        sender.SetPrdStock(_order.GetDate(), vat, custMode, subCusCode, extra: false, smallQuery: false, strList: _order.GetListStringProductGuids(), currentCustType: _order.CustType);
                        sender.StokMax = sender.StokMin;
                        sender.StokVal = sender.Stok;
                        RecPrd(sender, prd);
                    }
                    // These checks keep Stok inside the StokMin to StokMax range. With Min 5 and
                    // Max 10, a Stok of 12 gives Max 12 and Min 0. A Stok of 3 gives Min 3 and Max
                    // 3, and Min becomes 0 instead if Max was not positive.
                    if (sender.Stok > sender.StokMax)
                    {
                        sender.StokMax = sender.Stok;
                        sender.StokMin = 0m;
                    }
                    if (sender.Stok < sender.StokMin)
                    {
                        sender.StokMin = ((sender.StokMax > 0m) ? sender.Stok : 0m);
                        sender.StokMax = sender.Stok;
                    }
                    sender.StokVal = sender.Stok;
                    // Expiration and warning days are copied from the product parameters only for
                    // priced lines that do not already have a positive value. If no parameter
                    // matches, FirstOrDefault gives 0.
                    if (sender.UnitPrice > 0m)
                    {
                        if (sender.expirationTime <= 0 && prd?.HasParameter("ExpirationTime") == true)
                        {
                            sender.expirationTime = (from q in prd.GetParemeters()
                                where q.FildName == "ExpirationTime"
                                select q.ToValueInt()).FirstOrDefault();
                        }
                        if (sender.warningTime <= 0 && prd?.HasParameter("WarningTime") == true)
                        {
                            sender.warningTime = (from q in prd.GetParemeters()
                                where q.FildName == "WarningTime"
                                select q.ToValueInt()).FirstOrDefault();
                        }
                    }
                    NewGridBindFactor(gridInitCheck: false);
                    UpdateTotalFactor();
                    // The weight panel receives the summed TotalWeight of the visible grid rows
                    // whose bound item is an IModelGridRow.
                    if (chbWeight.Checked)
                    {
                        _UcAllWeight.RefreshWeightFactor((from q in DGrid.Rows
                            where q.IsVisible
                            select q.DataBoundItem as IModelGridRow into q
                            where q != null
                            select q).Sum((IModelGridRow q) => q.TotalWeight));
                    }
                }
            });
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// Collects validation errors into the result instead of stopping at the first one. Only an
    /// empty grid returns early, and an exception is logged and added to the result. The order
    /// fields are copied even when errors have already been recorded.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> FillStrAsync()
    {
        using JaegerMonitor _ = new JaegerMonitor("FillStrAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Sell_\\UC\\UCFactor.cs");
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {
            CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
            if (DGrid.RowCount == 0)
            {
                return res.AddError(EnSystem.Accounting, "فاکتور فاقد اقلام قابل ذخیره سازی نمیباشد");
            }
            // This exception is caught below and reported through the result rather than thrown to
            // the caller.
            if (_order.Guid == System.Guid.Empty)
            {
                throw new Exception("order Guid is empty!");
            }
            if (string.IsNullOrEmpty(TxtCode.Text))
            {
                res.AddError(EnSystem.Accounting, "لطفا طرف حساب فاکتور را مشخص نمایید");
            }
            // The fare account comes from the configured setting when that is present and not
            // Empty. If the lookup finds nothing, it is set to Empty. Otherwise the current
            // cashier's cash box account is used.
            if (setting.Sells.KerayeTafsilGuid.HasValue && setting.Sells.KerayeTafsilGuid != System.Guid.Empty)
            {
                TafsilBusiness tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, setting.Sells.KerayeTafsilGuid ?? System.Guid.Empty);
                _order.FareTafsilGuid = tafsil?.Guid ?? System.Guid.Empty;
            }
            else
            {
                _order.FareTafsilGuid = cashier.SandoghGuid;
            }
            // This check runs after the fare account is assigned and covers the invoice's
            // counterparty account.
            if (_order.GetTafsilGuid() == System.Guid.Empty)
            {
                res.AddError(EnSystem.Accounting, "طرف حساب فاکتور انتخاب نشده");
            }
            // The discount and fare amounts are parsed from the text boxes with the project's
            // decimal parser, and the description is normalized with FixString and trimmed.
            _order.Discount = PacketParser.Utilities.ParseToDecimal(TXTDiscount.Text);
            _order.Keraye = PacketParser.Utilities.ParseToDecimal(TXTHazine.Text);
            _order.FactorType = FactorType;
            _order.Description = PacketParser.Text.FixString(TXTDescription.Text).Trim();
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            res.AddReturnedValue(e);
        }
        return res;
    }
}
