/*
 * Loads a saved order by its guid into this control's fields and grid, keeps the summary labels
 * and totals in step with the order, and applies a customer picked by code or name to the order.
 * LoadDataAsync fetches the order, its reception, payment, customer, global settings and print
 * details off the UI thread, then fills the controls inside one Dispatcher.Invoke. Customer
 * changes run through TxtCodeTextChanged into SetCustomerAsync or _SetCustomerModels, and
 * _SetCustomerModels ends by saving and calling LoadDataAsync again. BTNBlockReceptions_ClickAsync
 * falls back to NewReception when no receipt covers the total. LoadDataAsync attaches the static
 * sum handler and OnClosing detaches it, with _order as the state all of these share.
 */
using AccountingBimeCore.Forms.frm.Accounting;
using AccountingDAL.Repository.Accounting;
using AccountingUi.Accounting;
using AccountingUi.Forms;
using AccountingUi.Sell_.Blocks;
using AccountingUi.tools;
using BackUpDLL;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Banks;
using EntityCache.Business.Core;
using EntityCache.Business.Customers;
using EntityCache.Business.Factors;
using EntityCache.Business.Ncs;
using EntityCache.Business.Products;
using EntityCache.Service;
using FormCustom;
using FormCustom.ComponentDesigner;
using FormCustom.HotkeyBase;
using FormCustom.LockService.Class;
using FormCustom.LockService.Entity;
using FormCustom.Service;
using Modem;
using Modem.Entity;
using WeltaTix;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Assistance.Group;
using PacketParser.BusinessLayer;
using PacketParser.DataArgs;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArguments;
using PacketParser.Interfaces;
using PacketParser.Models;
using PacketParser.Models.Entities;
using PacketParser.Models.Params;
using PacketParser.Models.Params.Accounting;
using PacketParser.Models.Params.TashkilatEntities;
using PacketParser.Models.Properties;
using PacketParser.Network.NetPacket;
using PacketParser.Network.NetPacket.Ncs;
using PacketParser.Proxies;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using Payamak.InfoBox;
using Pos2PC;
using PrintLib.Accounting;
using Serilog;
using Stimulsoft.Base;
using Stimulsoft.Report;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendance.DAL.Models.Entities.Params.Sal;
using static AccountingUi.Forms.FormFactorConfig;
using static WeltaTix.NpRms;
using Task = System.Threading.Tasks.Task;

namespace AccountingUi.Sell_.UC;

public partial class UCFactor : UserControl, INpDisposable
{
    /// <summary>
    /// Exceptions from fetching or filling are logged and not rethrown, so a failed load leaves the
    /// controls with whatever they held before. The token comes from NpCancellationToken and is
    /// checked again inside the UI callback, because the awaits can finish after the control is
    /// disposed.
    /// </summary>
    public async Task LoadDataAsync(Guid guid)
    {
        // _changed is cleared here and again after every control is filled, so values written by
        // the load itself do not leave the control marked as edited.
        _changed = false;
        CancellationToken token = NpCancellationToken.Token;
        try
        {
            _newFactor = false;
            this.guid = guid;
            // FirstAsync is used here rather than the FirstOrDefaultAsync seen elsewhere, so the
            // order is expected to exist; anything thrown lands in the outer catch.
            _order = await ContextGuid.CreateServerTranToClientAsync(guid.AsQuery(), token).FirstAsync(token);
            // Number and Id2 are copied to locals before the UI callback, which then reads these
            // copies for the two labels.
            var sanadNo = _order.Number;
            var id2 = _order.Id2;
            ReceptionBusiness reception = await _order.GetReceptionAsync(false, token);
            PardakhtBusiness pardakht = await _order.GetPardakhtAsync(token);
            CusCompactBusiness cusInfo = await _order.GetCustomerOrGroupAsync(token);
            var setting = await ContextGuid.Settings.GetAccountingSettings().GetGlobalSettingAsync(token);
            _order.ServerStatus = _order.ServerStatus;
            var sanadPrint = new SanadPrintBusiness(ContextGuid);
            // The print details are looked up by the old order guid and the creditor and debtor
            // guids. They are used further down only when the customer is in the
            // CustomerMotefaregheList setting.
            await sanadPrint.LoadSanadPrintBusinessAsync(_order.OldOrderGuid, _order.CreditorGuid, _order.BedehkarGuid);

            // Invoke runs the block synchronously on the UI thread, so LoadDataAsync does not
            // complete until every control has been written.
            Dispatcher.Invoke(() =>
                              {
                                  try
                                  {
                                      if (IsDisposed || token.IsCancellationRequested) return;
                                      if (_order == null) return;
                                      lblSanadNo.Text = sanadNo.ToString();
                                      // Removing the handler before adding it keeps one
                                      // subscription per control, even though _SetCustomerModels
                                      // calls LoadDataAsync again on every customer change.
                                      // OnClosing removes the same handler.
                                      ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static -= Str_OnSumChanged;
                                      ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static += Str_OnSumChanged;
                                      // The same remove-then-add pattern keeps
                                      // UcCustomers1_SelectedGuidEvent from firing several times
                                      // after repeated loads.
                                      ucCustomers1.SelectedGuidEvent -= UcCustomers1_SelectedGuidEvent;
                                      ucCustomers1.SelectedGuidEvent += UcCustomers1_SelectedGuidEvent;
                                      // The grid is configured again against the freshly fetched
                                      // order on every load. The form found by FindForm is cast to
                                      // ILkUiFactory, so the hosting form must implement it.
                                      DGrid.ConfigGrid(new LkClientManager(ContextGuid, (ILkUiFactory)FindForm()), _order, Access, (ILkUiFactory)FindForm(), true);
                                      // Any server status other than the default disables both
                                      // saving and the cash button.
                                      if (_order.ServerStatus != default(ServerStatusForClient))
                                      {
                                          BTNSave.Enabled = false;
                                          BTNNaghd.Enabled = false;
                                      }

                                      // The cash button caption has three cases. A sell invoice
                                      // with a reception sum above zero gets the edit-receipt
                                      // caption. A buy invoice with a payment sum above zero gets
                                      // the edit-payment caption. Everything else, including a
                                      // null reception or payment, gets the plain cash caption.
                                      // NewReception compares BTNNaghd.Text against these same
                                      // translated strings, so the strings must stay identical in
                                      // both places.
                                      if (reception is {Sum: > 0} && _order.FactorType == Document.SellInvoice)
                                      {
                                          BTNNaghd.Text = PacketParser.Utilities.GetTranslate("ویرایش دریافت");
                                      }
                                      else if (pardakht is {Sum: > 0} && _order.FactorType == Document.BuyInvoice)
                                      {
                                          BTNNaghd.Text = PacketParser.Utilities.GetTranslate("ویرایش پرداخت");
                                      }
                                      else
                                      {
                                          BTNNaghd.Text = PacketParser.Utilities.GetTranslate("نقدی");
                                      }

                                      TXTReceptionSum.Value = reception == null ? 0 : reception.Sum;

                                      // Contact details come from sanadPrint only for a loaded
                                      // order whose customer is in
                                      // setting.Customers.CustomerMotefaregheList. In that case
                                      // the name falls back to the customer's FullName when
                                      // sanadPrint has none. Both other branches show the code,
                                      // FullName and Address1 and leave the phone boxes untouched.
                                      if (cusInfo != null && guid != Guid.Empty)
                                      {
                                          if (setting.Customers.CustomerMotefaregheList.Contains(cusInfo?.Guid ?? Guid.Empty))
                                          {
                                              TxtCode.Text = cusInfo?.Code.ToString();
                                              TxtCustomer.Text = $@"{sanadPrint?.Name ?? cusInfo?.FullName}";
                                              TxtTel.Text = sanadPrint?.Tel;
                                              TxtMob1.Text = sanadPrint?.Mob;
                                              TxtAddress.Text = sanadPrint?.Address;
                                          }
                                          else
                                          {
                                              TxtCode.Text = cusInfo?.Code.ToString();
                                              TxtCustomer.Text = cusInfo?.FullName;
                                              TxtAddress.Text = cusInfo?.Address1;
                                          }
                                      }
                                      else
                                      {
                                          TxtCode.Text = cusInfo?.Code.ToString();
                                          TxtCustomer.Text = cusInfo?.FullName;
                                          TxtAddress.Text = cusInfo?.Address1;
                                      }

                                      // The stored date goes through MiladiToShamsi before it is
                                      // shown.
                                      lblDate.Text = _order.GetDate().MiladiToShamsi();
                                      TXTDescription.Text = _order.Description;
                                      TXTDiscountPercent.Text = _order.DiscountPercent.ToString();
                                      TXTHazinePercent.Text = _order.Keraye.ToString();

                                      lblId2.Text = id2.ToString();
                                      TXTSum.Value = _order.SumKala;
                                      TXTDiscount.Value = _order.Discount;
                                      TXTHazine.Value = _order.Keraye;
                                      TXTTotalSum.Value = _order.TotalSum;
                                      // The remaining amount is the total minus the reception sum.
                                      // A total of 1,000,000 with a receipt of 400,000 shows
                                      // 600,000, and with no reception it shows the full total.
                                      TXTMande.Value = _order.TotalSum - (reception?.Sum ?? 0);
                                      lblTax.Text = _order.Tax.ToString("N0");
                                      // ucCustomers1 is hidden after a load unless the user is
                                      // working in it at that moment.
                                      if (!ucCustomers1.Focused)
                                          ucCustomers1.Visible = false;
                                      // Only buy invoices raise OnFactorTypeChanged here. For any
                                      // other type, listeners are left with the layout they
                                      // already had.
                                      if (_order.FactorType == Document.BuyInvoice)
                                          OnFactorTypeChanged?.Invoke(_order.FactorType);

                                      _changed = false;
                                      ((BaseForm)FindForm()).IsFormContentsChanged = false;
                                  }
                                  catch (Exception ex)
                                  {
                                      Log.Error(ex, "UcFactor.LoadDataAsync");
                                  }
                              });
        }
        catch (Exception ex)
        {
            Log.Error(ex, nameof(LoadDataAsync));
        }
    }

    /// <summary>
    /// Fire-and-forget: the caller does not wait, and UpdateInfoPanelAsync starts on a thread-pool
    /// thread.
    /// </summary>
    private void UpdateInfoPanel()
    {
        Task.Run(UpdateInfoPanelAsync);
    }

    /// <summary>
    /// This is a re-entry guard. A call that arrives while an update is still running returns at
    /// once instead of queueing. The finally block always resets the flag.
    /// </summary>
    bool isInUpdateInfoPanel;

    private async Task UpdateInfoPanelAsync()
    {
        if (isInUpdateInfoPanel)
            return;
        isInUpdateInfoPanel = true;
        var token = NpCancellationToken.Token;
        try
        {
            // A local copy of _order is taken because OnClosing can set the field to null while
            // this runs on another thread.
            var _order = this._order;
            if (_order == null) return;
            var dataTable = DGrid.DataTable;
            // The row count label shows the sum of the grid's Total column, read from the
            // DataTable before switching to the UI thread.
            var total = dataTable.AsEnumerable().Sum(q => q["Total"].AsDecimal());
            // The product comes from the item picker. When nothing is picked there, the product of
            // the last grid row is fetched by its ProductGuid, and an empty grid yields null.
            var prd = ucItemKala1.Current();
            if (prd == null)
                prd = await ContextGuid.CreateServerTranToClientAsync(dataTable.AsEnumerable().LastOrDefault()?["ProductGuid"].As<Guid>().AsQuery(), token).FirstOrDefaultAsync(token);
            decimal discountPrice = 0;
            decimal unitPrice = 0;

            if (token.IsCancellationRequested) return;

            Dispatcher.Invoke(() =>
                              {
                                  try
                                  {
                                      if (IsDisposed || token.IsCancellationRequested) return;
                                      // The discount and discounted unit price come from the
                                      // current grid row. Price 50,000 with discount 5,000 shows
                                      // 5,000 and 45,000. With no rows or no current row both show
                                      // 0.
                                      if (DGrid.RowCount > 0)
                                      {
                                          var current = DGrid.Current;
                                          if (current != null)
                                          {
                                              discountPrice = current.Discount;
                                              unitPrice = current.Price - current.Discount;
                                          }
                                      }

                                      if (IsDisposed || token.IsCancellationRequested) return;
                                      // The total is rounded to two places, formatted N2, and '.'
                                      // is replaced by '/'. A whole number then drops its "/00".
                                      // With a '.' decimal separator, 12.5 shows "12/50" and 1234
                                      // shows "1,234".
                                      total = Math.Round(total, 2);

                                      LBLFactorCount.Text = DGrid.RowCount.ToString("N0") + PacketParser.Utilities.GetTranslate("سطر - جمع مقادیر  ")
                                                                                          + total.ToString("N2").Replace(".", "/").Replace("/00",
                                                                                              "");
                                      LBLDiscountPrice.Text = discountPrice.ToString("N0");
                                      LBLUnitPrice_Discounted.Text = unitPrice.ToString("N0");
                                      // With no product found, the amount label shows 0.
                                      lblProductAmount.Text = (prd?.Amount ?? 0).ToString();
                                  }
                                  catch (Exception ex)
                                  {
                                      Log.Error(ex, "");
                                  }
                              });
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
        finally
        {
            isInUpdateInfoPanel = false;
        }
    }

    /// <summary>
    /// This handler for the static OnSumChanged_static event copies the order's item sum and total
    /// into the two boxes. It does nothing once _order is null.
    /// </summary>
    public Task Str_OnSumChanged(object sender, EventArgs e)
    {
        if (_order != null)
        {
            TXTSum.Value = _order.SumKala;
            TXTTotalSum.Value = _order.TotalSum;
        }

        return Task.CompletedTask;
    }

    public Color BackgroundColor => Color;

    public UCFactor()
    {
    }

    /// <summary>
    /// The text argument is not read. The method clears the contact boxes, clears the code only
    /// when updateCode is true, and disables the four customer boxes. As async void it cannot be
    /// awaited, so callers continue before the UI update finishes.
    /// </summary>
    public async void SetCustomer(string strC, bool updateCode)
    {
        try
        {
            await Dispatcher.InvokeAsync(() =>
                                         {
                                             try
                                             {
                                                 if (updateCode)
                                                     TxtCode.Text = "";
                                                 TxtAddress.Text = "";
                                                 TxtTel.Text = "";
                                                 TxtMob1.Text = "";
                                                 TxtAddress.Enabled = false;
                                                 TxtCustomer.Enabled = false;
                                                 TxtTel.Enabled = false;
                                                 TxtMob1.Enabled = false;
                                             }
                                             catch (Exception ex)
                                             {
                                                 Log.Error(ex, "");
                                             }
                                         });
        }
        catch (Exception ex)
        {
            Log.Error(ex,"");
        }
    }

    /// <summary>
    /// The controls are updated in two passes. The first enables the boxes, shows the name and
    /// clears the contact fields. After the customer's tafsil numbers and their role for this
    /// factor type are fetched, the second pass disables the boxes and fills them in.
    /// </summary>
    public async Task SetCustomerAsync(CusBusiness strC)
    {
        try
        {
            await Dispatcher.InvokeAsync(() =>
                                         {
                                             try
                                             {
                                                 TxtAddress.Enabled = true;
                                                 TxtCustomer.Enabled = true;
                                                 TxtTel.Enabled = true;
                                                 TxtMob1.Enabled = true;
                                                 TxtCustomer.Text = strC.FullName;
                                                 TxtAddress.Text = "";
                                                 TxtTel.Text = "";
                                                 TxtMob1.Text = "";
                                                 TxtAddress.Text = "";
                                             }
                                             catch (Exception ex)
                                             {
                                                 Log.Error(ex, "");
                                             }
                                         });
            var tafsilNumbers = await ContextGuid.CreateCustomerTranToClient(strC.Guid.AsQuery(), q => q.TafsilNumber).SelectMany(q => q.TafsilNumbers).ToListAsync();
            var res = new ReturnedSaveFuncInfo();
            // The role is matched on both customer guid and factor.Type. Its PriceTypeGuid, or
            // Guid.Empty when there is no role, decides the price type below.
            var role = await ContextGuid.CreateQuery<CustomerRoleBusiness>(r => r.CustomerGuid == strC.Guid
                                                                                && r.OrderType == factor.Type).AsTracking().FirstOrDefaultAsync();
            try
            {
                await Dispatcher.InvokeAsync(async () =>
                                             {
                                                 try
                                                 {
                                                     TxtCustomer.Enabled = false;
                                                     TxtAddress.Enabled = false;
                                                     TxtTel.Enabled = false;
                                                     TxtMob1.Enabled = false;
                                                     TxtCustomer.Text = strC.FullName;
                                                     var tafsilNumber = tafsilNumbers?.FirstOrDefault();
                                                     TafsilNumberBusiness Fax = null;
                                                     // Tel takes the first tafsil number and Mob1 the
                                                     // second. With three numbers, the third is ignored.
                                                     // With one number, Mob1 is left empty.
                                                     if ((tafsilNumbers?.Count ?? 0) > 1) Fax = tafsilNumbers[1];
                                                     TxtTel.Text = tafsilNumber?.NumberForDisplay() ?? "";
                                                     TxtMob1.Text = Fax?.NumberForDisplay() ?? "";
                                                     // Address1 is used when it is not blank after
                                                     // trimming, and Address2 otherwise.
                                                     TxtAddress.Text = strC.Address1.Trim() != "" ? strC.Address1 : strC?.Address2;
                                                     if (res.HasWarning)
                                                     {
                                                         var frm = new FrmShowErrorMessage(ContextGuid, res, PacketParser.Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo)
                                                             {StartPosition = FormStartPosition.CenterScreen};
                                                         this.CheckVisibility();
                                                         if (frm.ShowDialog(this) == DialogResult.Yes)
                                                         {
                                                             await _order.SetPriceTypeAsync(EnSystem.Accounting, role?.PriceTypeGuid ?? Guid.Empty);
                                                         }
                                                     }
                                                     else
                                                     {
                                                         try
                                                         {
                                                             // The price type combo changes only when its value
                                                             // differs from the role's price type and a role
                                                             // exists. A failure while setting it is logged with
                                                             // the role's price type, the order type and the
                                                             // customer guid, and the rest of the update carries
                                                             // on.
                                                             if (CMBPriceType.SelectedValue.As<Guid>() != (role?.PriceTypeGuid ?? Guid.Empty))
                                                             {
                                                                 if (role != null) CMBPriceType.SelectedValue = role.PriceTypeGuid.Value;
                                                             }
                                                         }
                                                         catch (Exception)
                                                         {
                                                             Log.Error($"set CMBPriceType index to : {role?.PriceTypeGuid ?? Guid.Empty}// OrderType:{factor.Type} //CustomerGuid:{strC.Guid}");
                                                         }
                                                     }
                                                 }
                                                 catch (Exception ex)
                                                 {
                                                     Log.Error(ex, "");
                                                 }
                                             });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex,"");
        }
    }


    /// <summary>
    /// The trimmed address is written back to the order only after the box validates, not on every
    /// keystroke.
    /// </summary>
    private void TxtAddress_Validated(object sender, EventArgs e)
    {
        try
        {
            if (_order != null) _order.Address1 = TxtAddress.Text.Trim();
        }
        catch (Exception ex)
        {
            Log.Error(ex,"");
        }
    }

    /// <summary>
    /// Writes the tafsil code into TxtCode, or 0 for a null tafsil, then moves focus to the parent.
    /// </summary>
    private async Task SetCustomerAsync(TafsilBusiness tafsil)
    {
        try
        {
            await Dispatcher.InvokeAsync(() =>
                                         {
                                             try
                                             {
                                                 TxtCode.Text = (tafsil?.Code ?? 0).ToString();
                                                 SetParentFocus();
                                             }
                                             catch (Exception ex)
                                             {
                                                 Log.Error(ex, "");
                                             }
                                         });
        }
        catch (Exception ex)
        {
            Log.Error(ex,"");
        }
    }

    /// <summary>
    /// When PFactor.Temp is 0 and the name is not blank, the customer text is turned into the order
    /// description. The text is split on '؛' and empty parts are dropped. The leading parts are
    /// joined with commas and " و " goes before the last part. "A ؛ B ؛ C" becomes "A,B و C", and a
    /// single "A" stays "A".
    /// </summary>
    private async void TxtCustomer_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (PFactor.Temp == 0 && TxtCustomer.Text.Trim() != "")
            {
                await Dispatcher.InvokeAsync(() =>
                                             {
                                                 var txt = TxtCustomer.Text.Trim();
                                                 var txtSplit = txt.Split('؛').Select(q => q.Trim()).Where(q => !String.IsNullOrEmpty(q)).ToArray();
                                                 if (txtSplit.Any())
                                                 {
                                                     var splitCount = txtSplit.Count() - 1;
                                                     txt = string.Join(",", txtSplit.Take(splitCount).Select(q => q));
                                                     // Only the last part has spaces and '-' trimmed from
                                                     // its ends. A leading comma left by the join is
                                                     // stripped on the next line.
                                                     txt += (splitCount > 0 ? " و " : "") + (string.Join(" و ", txtSplit.Skip(splitCount))).Trim(' ', '-');
                                                     txt = txt.Trim().StartsWith(",") ? txt.Trim().Substring(1) : txt;
                                                 }

                                                 _order._description = txt.Trim().Trim(',').Trim();
                                                 TXTDescription.Text = _order._description;
                                             });
            }

            // CheckVisibility runs whether or not the description was rebuilt.
            this.CheckVisibility();
        }
        catch (Exception ex)
        {
            Log.Error(ex,"");
        }
    }

    public PacketParser.Entities.Document Type { get; set; }
    public bool KeyPreview;

    /// <summary>
    /// The lookup runs only while the box has focus. Text set from code while it is unfocused, as
    /// LoadDataAsync does, does not start a customer search.
    /// </summary>
    private async void TxtCode_TextChanged(object sender, EventArgs e)
    {
        try
        {
            if (!TxtCode.Focused) return;
            await Dispatcher.InvokeAsync(async () => { await TxtCodeTextChanged(); });
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }


    public async Task<int> GETMande()
    {
        return 1;
    }

    /// <summary>
    /// The CSV write runs on a new STA thread at highest priority. The method returns right after
    /// starting it, before the file is written.
    /// </summary>
    public void ExcelWriteCSV(DataTable dt)
    {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'Thread.GetApartmentState()' is unsupported on: 'android', 'browser', 'ios', 'maccatalyst', 'tvos', 'wasi'
        Thread t = new Thread((ThreadStart)(() =>
                                                    {
                                                        PacketParser.Services.LkClientSettingService.WriteCSV(dt);
                                                    }));

        t.SetApartmentState(System.Threading.ApartmentState.STA);
        t.Priority = ThreadPriority.Highest;

        t.Start();
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'Thread.GetApartmentState()' is unsupported on: 'android', 'browser', 'ios', 'maccatalyst', 'tvos', 'wasi'
    }

    /// <summary>
    /// Tab activation only raises OnColorChanged.
    /// </summary>
    public void activeTabProp()
    {
        OnColorChanged?.Invoke();
    }

    /// <summary>
    /// Clears IsReturned on every detail of the order whose LinkedDetailGuid points at w. The flags
    /// of w itself are not changed.
    /// </summary>
    public void RemoveItem(OrderDetailBusiness w)
    {
        List<OrderDetailBusiness> detailsToChange = _order.GetEntity().Details.Where(q => q.LinkedDetailGuid == w.Guid).Select(q1 => q1).ToList();
        foreach (OrderDetailBusiness r in detailsToChange)
        {
            r.IsReturned = false;
        }
    }

    /// <summary>
    /// Clears IsReturned and Returnable on the detail and on its linked detail. It returns the
    /// linked detail, or null when there is none.
    /// </summary>
    private OrderDetailBusiness UnLinking(OrderDetailBusiness order)
    {
        order.IsReturned = false;
        order.Returnable = false;
        OrderDetailBusiness linkedDetail = order.LinkedDetail;
        if (linkedDetail != null)
        {
            linkedDetail.Returnable = false;
            linkedDetail.IsReturned = false;
        }

        return linkedDetail;
    }

    /// <summary>
    /// Resets the percent box from Keraye and sets _NumbersOnly to the description with surrounding
    /// commas and spaces trimmed, plus one trailing comma. " a, b ," becomes "a, b,". A null _order
    /// lands in the catch and is logged.
    /// </summary>
    public async Task ClosingCorrection()
    {
        try
        {
            TXTHazinePercent.Text = _order.Keraye.ToString();
            TXTDescription._NumbersOnly = $"{_order._description.Trim().Trim(',').Trim()},";
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }


    /// <summary>
    /// Toggles the grid column whose visibility checkbox caption matches the menu item's text by
    /// clicking that checkbox. No match does nothing.
    /// </summary>
    private void btnGrdDropDown_Click(object sender, EventArgs e)
    {
        try
        {
            var item = sender as DevComponents.DotNetBar.ButtonItem;
            DGrid.VisibleColumns.FirstOrDefault(u => u.CHKVisibleCol.Text == item.Text)?.CHKVisibleCol.PerformClick();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Validation is never cancelled here. Because the handler is async void, validation goes on
    /// without waiting for ClosingCorrection.
    /// </summary>
    private async void UCFactor_Validating(object sender, CancelEventArgs e)
    {
        try
        {
            await ClosingCorrection();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

#nullable enable
    /// <summary>
    /// The order's customer fields are set from the list. Null sets type Other with no customer.
    /// One entry selects it and raises OnCustomerSelected. More than one sets type Customer with an
    /// empty guid. An empty list leaves both fields unchanged. After that, every customer
    /// relationship that is not new is removed.
    /// </summary>
    private async Task _SetCustomerModels(List<CusBusiness>? dt, string message, bool onlyCurrent, Task<ReturnedSaveFuncInfo> bellowTask)
    {
        if (dt == null)
        {
            _order.CustomerOrGroupType = CustomerType.Other;
            _order.CustomerGuid = Guid.Empty;
        }
        else if (dt.Count == 1)
        {
            _order.CustomerOrGroupType = CustomerType.Customer;
            _order.CustomerGuid = dt[0].Guid;
            await OnCustomerSelected.Invoke(dt[0]);
        }
        else if (dt.Count > 1)
        {
            _order.CustomerOrGroupType = CustomerType.Customer;
            _order.CustomerGuid = Guid.Empty;
        }

        foreach (OrderCustomerRelationShipBusiness customer in (await _order.Customers.ToListAsync()).Where(p => !p.IsNew))
        {
            await customer.RemoveAsync();
        }

        var res = new ReturnedSaveFuncInfo();
        // The early returns here come after the existing relationships are removed but before the
        // new ones are added, so nothing is saved or reloaded. With onlyCurrent that happens when
        // message is empty. Otherwise it happens only when message is empty and the list is empty.
        if (onlyCurrent)
        {
            if (message == "")
                return;
            res.AddMessageInfo($"{message}");
        }
        else
        {
            if (message == "" && dt is {Count: 0})
                return;

            res.AddMessageInfo($"هشدارهای ذیل منجر به ناموفق بودن تغییر مشتری گردیده است:");
            if (message != "") res.AddMessageInfo($"{message}");
            // An empty list adds the invalid-account message. A non-empty list adds one
            // already-registered line per customer. A null list adds neither.
            if (dt is {Count: 0})
                res.AddMessageInfo($"شناسه حسابی نامعتبر است");
            else if (dt is not null)
            {
                foreach (var item in dt)
                {
                    res.AddMessageInfo($"مشتری {item.FullName} قبلا ثبت شده است");
                }
            }
        }

        // Every customer in the list becomes a relationship, including the case of several
        // customers where CustomerGuid stays empty.
        if (dt != null)
            for (int i = 0; i < dt.Count; i++)
            {
                var current = dt[i];
                _order.Customers.Add(current.Guid);
            }

        // The follow-up name is filled only when a single customer was chosen, which is the only
        // case that sets a non-empty CustomerGuid.
        if (_order.CustomerGuid != Guid.Empty)
            _order.CustomerPersonPeigiriCode = _order.CustomerFullName;
        // The save comes after the follow-up name and before the reload, so LoadDataAsync reads
        // the stored state back into the controls.
        await _order.SaveToDatabaseAsync();

        await LoadDataAsync(_order.Guid);
    }

    /// <summary>
    /// Holds the reception created by the latest NewReception call, including one that later fails
    /// validation.
    /// </summary>
    public ReceptionBusiness? recep;
    /// <summary>
    /// Replaced on every NewReception call with the token of a new source, and the same token is
    /// stored in _NewReceptionToken.
    /// </summary>
    CancellationToken NewReceptionToken = CancellationToken.None;

    /// <summary>
    /// A new reception is inserted for the order. Each of its details gets the first relation that
    /// will be deleted and its price formatted N0 for display. The sanad is then validated against
    /// the global accounting settings. Errors are not thrown to the caller. They are added to the
    /// returned result, which callers must inspect.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> NewReception(bool LastInstallment = false)
    {
        var ss = new ReturnedSaveFuncInfo();
        try
        {
            NewReceptionToken = _NewReceptionToken.Token = new CancellationTokenSource().Token;
            recep = await Order.InsertNewReceptionAsync(LastInstallment);
            // A null reception becomes an exception carrying the detail count and guids. The catch
            // below records it in the result.
            if (recep == null)
                throw new Exception($@"detail: {_order.Details.Count}, {Guid}, {_order.GetReceptionGuid()}");

            foreach (var item in recep.Details)
            {
                item.OldOrderDetailGuid = (await item.GetRelationDetailsWillBeDeleted()).FirstOrDefault();
                item.AmountToDisplay = item.Price.ToString("N0");
            }

            var accSetting = await ContextGuid.Settings.GetAccountingSettings().GetGlobalSettingAsync(NewReceptionToken);

            if (NewReceptionToken.IsCancellationRequested)
                return ss;

            // When validation fails, the method returns before the caption reset, so the button
            // keeps its edit caption.
            if (!await AccSubsystemValidation.ValidateSanadSave(ss, ClsCache.GetCache(ContextGuid), _order, recep, accSetting))
                return ss;

            // The edit captions set by LoadDataAsync both go back to the plain cash caption once a
            // new reception passes validation.
            if (BTNNaghd.Text == PacketParser.Utilities.GetTranslate("ویرایش دریافت"))
            {
                BTNNaghd.Text = PacketParser.Utilities.GetTranslate("نقدی"); //"نقدی";
            }
            else if (BTNNaghd.Text == PacketParser.Utilities.GetTranslate("ویرایش پرداخت"))
            {
                BTNNaghd.Text = PacketParser.Utilities.GetTranslate("نقدی"); //"نقدی";
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ss.AddException(ex);
        }

        return ss;
    }

    /// <summary>
    /// Returns true when there are no relationships or the factor type is unchanged. If
    /// relationships exist and the type changed, it returns false. The message names the link by
    /// the new type, and other types leave that part empty. The message box appears only when the
    /// old type was not WarehouseReceipt, SellInvoice or BuyInvoice. Going from SellQuote to
    /// SellInvoice with one relationship shows it, while going from SellInvoice to anything returns
    /// false silently.
    /// </summary>
    private bool CheckReceptionRows(List<TableRelationShipBusiness>? TableRelationShips, Document oldType)
    {
        if (TableRelationShips is {Count: > 0})
        {
            var msg = "";
            if (oldType != _order.FactorType)
            {
                switch (_order.FactorType)
                {
                    case Document.WarehouseReceipt:
                        msg = $"فروشگاه";
                        break;
                    case Document.SellInvoice:
                        msg = $"پای تخت";
                        break;
                    case Document.SellQuote:
                        msg = $"پای تخت و فروشگاه";
                        break;
                    case Document.WarehouseReceiptReturn:
                        msg = $"پای تخت و فروشگاه";
                        break;
                    case Document.SellInvoiceReturn:
                        msg = $"پای تخت و فروشگاه";
                        break;
                    case Document.TransferOfBrokenCommodities:
                        msg = $"پای تخت و فروشگاه";
                        break;
                    case Document.WarehouseIssuanceRequest:
                        msg = $"پای تخت و فروشگاه";
                        break;
                    case Document.BuyQuote:
                        msg = $"پای تخت و فروشگاه";
                        break;
                    case Document.BuyInvoice:
                        msg = $"پای تخت و فروشگاه";
                        break;
                }

                string msg1 = $@"کاربر گرامی به دلیل ارتباط {msg} با {_order.ReceptionLabel() + _order.PardakhtLabel()} لطفا {_order.ReceptionLabel() + _order.PardakhtLabel()} مورد نظر را حذف و سند را مجدد ثبت کنید";
                if (oldType != Document.WarehouseReceipt && oldType != Document.SellInvoice && oldType != Document.BuyInvoice)
                    MessageBox.Show(msg1);
                return false;
            }

            return true;
        }

        return true;
    }

    /// <summary>
    /// Changes made from code are ignored because the sender must have focus. When tabOn is
    /// non-zero, focus is checked on the tab before the color event is raised.
    /// </summary>
    void ComboBoxEx2_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            if (!((DevComponents.DotNetBar.Controls.ComboBoxEx)sender).Focused)
                return;

            if (tabOn != 0)
            {
                PFactor.CheckFocusOnTab();
            }

            activeTabProp();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// IsEghtesadi is copied from the checkbox on every call, even when not loaded or unfocused.
    /// The settings check and database update run only when loaded is true and the checkbox has
    /// focus.
    /// </summary>
    private async void ComboBoxEx2_SelectedIndexChanged(object sender, EventArgs e, bool loaded)
    {
        try
        {
            _order.IsEghtesadi = CHKGhestAsnad.Checked;
            if (!loaded || !CHKGhestAsnad.Focused)
                return;
            var accSetting = await ContextGuid.Settings.GetAccountingSettings().GetGlobalSettingAsync();
            if (_order.IsEghtesadi && !accSetting.Json.IsEligibleForDocNumber)
            {
                // The update sets ExistsInNetSales to 0 for accounting detail rows tied to this
                // order's rows with Kind of 2 or less. A positive affected-row count adds the
                // extra sentence to the warning shown next.
                var res = _order.IsEghtesadi && !accSetting.Json.IsEligibleForDocNumber ?
                    await QueryFactoryBase.ExecuteSqlCommand($"update AccountingDetail set ExistsInNetSales=0 where DetailGuid in (select Guid from AccountingDetail  where Kind<=2 and SanadGuid='{_order.Guid}')") :
                    await QueryFactoryBase.ExecuteSqlCommand($"update AccountingDetail set ExistsInNetSales=0 where DetailGuid in (select Guid from AccountingDetail  where Kind>=3 and SanadGuid='{_order.Guid}')");
                var strEghtesadi = "";
                if (res > 0)
                    strEghtesadi = " و همچنین سطر های حساب فاکتور نیز قابل ارسال به مودیان مالیاتی نیستند";
                MessageBox.Show("فاکتور در سامانه مودیان مالیاتی قرار نخواهد گرفت" + strEghtesadi, "توجه", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public TextBoxX? LastControlInHeader()
    {
        TextBoxX? last = null;
        return last;
    }

    public DevComponents.DotNetBar.Controls.ReflectionLabel? GetìnomationLable()
    {
        return lblInfo;
    }

    public DevComponents.DotNetBar.TabControl? GetTabControl()
    {
        return newTabControl;
    }

    /// <summary>
    /// Lists control names in tab order. Each read splits the string into a new list, so changes a
    /// caller makes to it are not kept.
    /// </summary>
    public List<string> TabIndexItems => "TxtCode,TxtCustomer,TxtTel,TxtMob1,TxtAddress,CMBPriceType,CMBMoin,BTNCalculator,TXTDescription,TXTRefNum,TXTSum,TXTDiscount,TXTHazine,ChkTaxInvoice,TXTHazinePercent,BTNNaghd".Split(',').ToList();
    /// <summary>
    /// Unlike TabIndexItems, this is one shared mutable list, so changes made by callers persist.
    /// </summary>
    public List<string> TabOptionalEndItems = new List<string>
                                              {
                                                  "TblTotals",
                                                  "TblTitles",
                                                  "TblPishnahadat",
                                                  "GroupPanel1",
                                                  "TblTotalInfo"
                                              };

    /// <summary>
    /// Painting holds _dgLocker and skips header cells, rows past RowCount and grids whose
    /// GetVisibleOfCurr is empty. Only the Heading and Radif columns are custom drawn, and both set
    /// e.Handled so default painting is skipped.
    /// </summary>
    private void DGrid_CellPaint(object sender, DataGridViewCellPaintingEventArgs e)
    {
        lock (_dgLocker)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || DGrid.RowCount <= e.RowIndex)
                return;

            if (!(DGrid.GetVisibleOfCurr is {Count: > 0}))
                return;
            if (DGrid.Columns[e.ColumnIndex].Name == "Heading")
            {
                // cur holds the previous row's Radif when that row is a heading. The purple right
                // edge starts at y 0 when cur equals the previous row index and at y 1 otherwise,
                // so a heading whose Radif is 4 joins row 5 without a gap.
                int cur = 0;
                e.PaintBackground(e.ClipBounds, false);

                if (e.RowIndex > 0)
                {
                    var isHeading = DGrid.GetVisibleValueByCurrectIndex(e.RowIndex - 1, "Heading").AsBoolean();
                    if (isHeading)
                        cur = DGrid.GetVisibleValueByCurrectIndex(e.RowIndex - 1, "Radif").AsInt();

                    e.Graphics.DrawLine(new Pen(Brushes.MediumPurple), new Point(0, 0), new Point(DGrid.Columns[e.ColumnIndex].Width, 0));
                }

                var isHeadingCurrent = DGrid.GetVisibleValueByCurrectIndex(e.RowIndex, "Heading").AsBoolean();
                // A heading row that is not NotCore gets a short black slanted stroke at the right
                // edge, and all other rows get the purple vertical edge.
                if (isHeadingCurrent && DGrid.GetVisibleValueByCurrectIndex(e.RowIndex, "NotCore").AsBoolean() != true)
                    e.Graphics.DrawLine(new Pen(Brushes.Black), new Point(e.CellBounds.Size.Width - 3, 0), new Point(e.CellBounds.Size.Width + 3, e.CellBounds.Size.Height));
                else
                    e.Graphics.DrawLine(new Pen(Brushes.MediumPurple), new Point(DGrid.Columns[e.ColumnIndex].Width, cur == e.RowIndex - 1 ? 0 : 1), new Point(DGrid.Columns[e.ColumnIndex].Width, e.CellBounds.Size.Height));

                // Content is painted 5 pixels narrower than the clip, and the dash glyph is drawn
                // 8 pixels in from the cell's left edge.
                e.PaintContent(new Rectangle(e.ClipBounds.Location, new Size(e.ClipBounds.Size.Width - 5, e.ClipBounds.Size.Height)));
                e.Graphics.DrawString("┄", DGrid.Columns[e.ColumnIndex].HeaderCell.Style.Font, new SolidBrush(DGrid.Columns[e.ColumnIndex].HeaderCell.Style.ForeColor != Color.Empty ? DGrid.Columns[e.ColumnIndex].HeaderCell.Style.ForeColor : DGrid.DefaultCellStyle.ForeColor), new Point(e.CellBounds.X + 8, e.CellBounds.Y));
                e.Handled = true;
            }
            else if (DGrid.Columns[e.ColumnIndex].Name == "Radif")
            {
                if (!_isDesignMode)
                {
                    int a = 1;
                    var curr = DGrid.CurrentRow?.Index;
                    var selectedRows = DGrid.SelectedRows;
                    // The hierarchy numbers are recomputed for the whole table every time a Radif
                    // cell paints, from each row converted to an OrderDetailBusiness and the
                    // order's details.
                    var herarchyNumbers = DGrid.DataTable.AsEnumerable().Select(r => r.ConvertTo<OrderDetailBusiness>())
                        .Select(s => s.GetHerarchyRadif(_order.GetEntity().Details)).ToArray();
                    // From the painted row downward, each Radif cell is overwritten with its
                    // hierarchy number until the first row whose number is empty.
                    for (int i = e.RowIndex, j = e.RowIndex; j < DGrid.DataTable.Rows.Count && i < herarchyNumbers.Length; i++, j++)
                    {
                        if (string.IsNullOrEmpty(herarchyNumbers[i]))
                            break;
                        a = herarchyNumbers[i].AsInt();
                        DGrid.Rows[j].Cells[e.ColumnIndex].Value = a;
                    }

                    e.PaintContent(e.ClipBounds);
                    e.Graphics.DrawString(e.Value as string, DGrid.Columns[e.ColumnIndex].HeaderCell.Style.Font, new SolidBrush(DGrid.Columns[e.ColumnIndex].HeaderCell.Style.ForeColor != Color.Empty ? DGrid.Columns[e.ColumnIndex].HeaderCell.Style.ForeColor : DGrid.DefaultCellStyle.ForeColor), e.CellBounds.Location);
                    e.Handled = true;
                }
                else
                {
                    // In design mode there is no order to read, so the plain 1-based row number is
                    // drawn.
                    e.PaintContent(e.ClipBounds);
                    e.Graphics.DrawString((e.RowIndex + 1).ToString(), DGrid.Columns[e.ColumnIndex].HeaderCell.Style.Font, new SolidBrush(DGrid.Columns[e.ColumnIndex].HeaderCell.Style.ForeColor != Color.Empty ? DGrid.Columns[e.ColumnIndex].HeaderCell.Style.ForeColor : DGrid.DefaultCellStyle.ForeColor), e.CellBounds.Location);
                    e.Handled = true;
                }
            }
        }
    }

    public async Task TestClosingCorrection()
    {
    }

    /// <summary>
    /// Filled from the blocking dialog only when the user confirms it with OK.
    /// </summary>
    public List<BankFacility>? blocks { get; set; }

    /// <summary>
    /// Uses the first receipt whose sum covers the total. If none exists and the total is above
    /// zero, a receipt is created and the receipts are read again to pick it up. A zero total with no
    /// receipt does nothing.
    /// </summary>
    public async Task BTNBlockReceptions_ClickAsync()
    {
        try
        {
            // Details and BankFacility are included because the blocking dialog works on the
            // chosen receipt with both loaded.
            var ds = await ContextGuid.CreateQuery<ReceptionBusiness>(r => r.OrderGuid == _order.Guid)
                                      .Include(r => r.Details)
                                      .Include(r => r.BankFacility)
                                      .ToListAsync();

            // The receipt is matched against the total shown in TXTTotalSum, while creation below
            // tests _order.TotalSum. With receipts of 300 and 500 and a total of 500, the 500
            // receipt is used.
            var rrecep = ds.FirstOrDefault(q => q.Sum >= TXTTotalSum.Value);
            if (rrecep == null && _order.TotalSum > 0)
            {
                // The result of NewReception is not checked. The re-query finds the new receipt
                // only if its sum covers the shown total, and otherwise the method returns without
                // a dialog.
                var recept_ = await NewReception(false);

                ds = await ContextGuid.CreateQuery<ReceptionBusiness>(r => r.OrderGuid == _order.Guid)
                                      .Include(r => r.Details)
                                      .Include(r => r.BankFacility)
                                      .ToListAsync();
                rrecep = ds.FirstOrDefault(q => q.Sum >= TXTTotalSum.Value);
            }

            if (rrecep == null)
                return;

            Blocks.BlockReceptions p = new Blocks.BlockReceptions(ContextGuid, rrecep);
            await p.RefreshData();
            if (p.ShowDialog(Parent) == DialogResult.OK)
            {
                blocks = p.blocks;
            }
        }
        catch (Exception E)
        {
            Log.Error(E, "");
            // Besides being logged, the error is also shown to the user.
            ExceptionMessage.Show(E);
        }
    }

    public BankFacility Block;

    public void LoadBlock(ReceptionBusiness recep, TableRelationShipBusiness BlockRelation)
    {
    }

    /// <summary>
    /// Nothing happens while PFactor.Temp is non-zero. With focus, a positive code is looked up as
    /// a tafsil code. A match sets the order's customer, fills the contact boxes and updates
    /// partners from the global customer settings.
    /// </summary>
    private async Task TxtCodeTextChanged()
    {
        try
        {
            if (PFactor.Temp != 0) return;

            if (TxtCode.Focused)
            {
                CusBusiness? cmc = null;
                if (TxtCode.Text.AsDecimal() > 0)
                {
                    cmc = await ContextGuid.CreateServerTranToClientAsync(q => q.Cus.Where(r => r.Tafsil != null && r.Tafsil.Code == TxtCode.Text.AsDecimal())).FirstOrDefaultAsync();
                }

                if (cmc != null)
                {
                    _order.CustomerType = CmType.Customer;
                    _order.CustomerGuid = cmc.Guid;

                    await SetCustomerAsync(cmc);

                    await _order.UpdatePartnersAsync(new Guid[] {cmc.Guid}, this.GetEntity().GlobalSetting.Customers);

                    // With an empty relationship list, CheckReceptionRows returns true without a
                    // message.
                    CheckReceptionRows(new List<TableRelationShipBusiness>(), factor.Type);
                }
                else
                {
                    if (TxtCode.Text.AsDecimal() > 0 && Parent != null)
                    {
                        // Both DataSource cases run the same query for active customers with this
                        // code. Any other DataSource leaves the list empty.
                        var st = TxtCode.DataSource;
                        var retList = new List<CusBusiness>();
                        if (st is Document ty)
                        {
                            retList = (await ContextGuid.CreateCustomerTranToClient(q => q.Active, tafsil => tafsil.Code == TxtCode.Text.AsDecimal()).ToListAsync());
                        }
                        else if (st is List<CusBusiness>)
                        {
                            retList = (await ContextGuid.CreateCustomerTranToClient(q => q.Active, tafsil => tafsil.Code == TxtCode.Text.AsDecimal()).ToListAsync());
                        }

                        if (retList.Count == 0)
                        {
                            // With no match and escape not flagged, the tafsil form opens with the
                            // code prefixed by "0", so 1025 becomes "01025". The
                            // registered-customers lookup starts before that form is shown.
                            if (!PFactor.EscapeIsNull)
                            {
                                var frm = new FrmTafsil(ContextGuid, EnSystem.Accounting, Document.None, true);
                                frm.FormGuid = _order.Guid;
                                frm.txtCode.Text = $@"0{TxtCode.Text.AsDecimal()}";
                                this.CheckVisibility();
                                var tg = ShowRegisteredCustomersAsync(new Tuple<Document?, Guid?, Guid?[], object[]?>(null, null, new Guid?[] {frm.typeTafsil.Guid}, null));

                                await FormCustom.Utilities.ShowForm(frm, FindForm());

                                // After the form closes, the first string result of the lookup is
                                // parsed as a moein-tafsil result. A customer is loaded only when
                                // the picked tafsil's field equals the form's tafsil type, and a
                                // null customer leaves TxtCode empty.
                                var cl1 = (await tg.ConfigureFormListComponentAsync("CLL_E090266B-09E1-4E8C-B346-B71801D124D9", EnFormName.CoreLookUp).GetResultAsync()).OfType<string>().FirstOrDefault();
                                var ret = cl1?.ToMoeinTafsilResultStruct()?.Item3;
                                if (ret?.Field() == frm.typeTafsil)
                                {
                                    cmc = await ContextGuid.CreateCustomer(q => q.Tafsil!.Guid == ret.Guid).FirstOrDefaultAsync();
                                }

                                TxtCode.Text = cmc?.TafsilText;
                                // The view service's LeaveData runs only when the lookup's data
                                // source is a BaseViewService. Otherwise the method returns here,
                                // skipping CheckVisibility.
                                if (tg.DataSource is not EntityCacheStandard.Service.BaseViewService vbs) return;
                                await vbs.LeaveData(tg.SearchKeys, .1f, CancellationToken.None);
                            }
                        }
                        else
                        {
                            // With one or more matches, only the first one's tafsil is applied,
                            // and only its code is written.
                            await SetCustomerAsync(retList[0].Tafsil);
                        }
                    }
                }
            }
            else
            {
                // A blank code clears the customer boxes through SetCustomer. A non-blank code
                // with no '؛' is checked for "<br>", which is turned into '؛'. "12<br>34" becomes
                // "12؛34" and takes the several-customers message path, while a single code takes
                // the current-only path and then clears the box.
                if (string.IsNullOrWhiteSpace(TxtCode.Text))
                {
                    SetCustomer("", true);
                    TxtCode.Text = "";
                }
                else if (!TxtCustomer.Focused && !TxtCode.Text.Contains('؛'))
                {
                    string s = TxtCode.Text.Replace("<br>", "؛");

                    if (s.Contains("؛"))
                    {
                        string[] split = s.Split('؛');
                        await _SetCustomerModels(null, PacketParser.Utilities.GetTranslate("مشتری در لیست پیدا نشد"), false, Task.FromResult(new ReturnedSaveFuncInfo()));
                    }
                    else
                    {
                        await _SetCustomerModels(null, PacketParser.Utilities.GetTranslate("مشتری در لیست پیدا نشد"), true, Task.FromResult(new ReturnedSaveFuncInfo()));

                        TxtCode.Text = "";
                    }
                }
            }

            this.CheckVisibility();
        }
        catch (Exception exception)
        {
            Log.Error(UserName, exception);
        }
    }

    /// <summary>
    /// SetCustomer does not read the text passed in. It clears the phone and address boxes and
    /// disables the customer boxes.
    /// </summary>
    void TxtCustomerValidated(object? sender, EventArgs e)
    {
        SetCustomer(TxtCustomer.Text, false);
    }

    /// <summary>
    /// Exactly one of the two guids gets the selection: the debtor when the grid shows the
    /// customer, and the creditor otherwise. The other is reset to Guid.Empty.
    /// </summary>
    void UcCustomers1_SelectedGuidEvent(object? sender, Guid e)
    {
        _order.BedehkarGuid = DGrid.CustomerDisplay ? e : Guid.Empty;
        _order.CreditorGuid = !DGrid.CustomerDisplay ? e : Guid.Empty;
    }

    int sanadNo = 0;

    /// <summary>
    /// Declared with new, so a call through a base-class reference runs the base Hide directly.
    /// </summary>
    public new void Hide()
    {
        base.Hide();
    }

    public new void Show()
    {
        base.Show();
    }

    public bool IsDesktopPosMode { get; set; }

    public void OnClosed(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// As async void, the handler returns at its first await, so closing proceeds without waiting
    /// and is never cancelled here.
    /// </summary>
    public async void OnClosing(object sender, CancelEventArgs e)
    {
        if (_order == null) return;
        var res = await _order.DeleteIfNotChanged();
        // The static sum handler is detached only when the delete check succeeds and the status is
        // not RecordIsInKarbandDahies. Otherwise _order is cleared and the handler stays attached,
        // and Str_OnSumChanged then does nothing because it checks _order for null.
        if (res.IsSuccess && res.Value != ServerStatusForClient.RecordIsInKarbandDahies)
            ClsCache.GetCache(_order.ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static -= Str_OnSumChanged;
        else
            _order = null;
    }

#nullable disable
}
