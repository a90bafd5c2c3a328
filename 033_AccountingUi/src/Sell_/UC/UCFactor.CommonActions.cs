using AccountingDal.Access.Interfaces;
using AccountingUi.Sell_.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Markup;
using Serilog;
using System.IO.Ports;
using System.Net.NetworkInformation;
using EntityCache.Business.Core;
using DevComponents.DotNetBar;
using AccountingUi.factor;
using AccountingUi.Desc;
using ScaleUi_CSharp.Entities.Reports;
using AccountingUi.Sell_.Scale;

namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : UserControl, INpDisposable
    {
        #region کلک های مشترک

        /// <summary>
        /// Shows the fast reception dialog for the current order. On OK it moves the dialog's bank
        /// and cash items into the order's reception for operator sales, or into its payment
        /// otherwise, and then triggers a save. Errors are logged and returned in ret instead of
        /// being thrown.
        /// </summary>
        async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> Rception_FormAsync(
            CancellationToken token = default)
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new();
            try
            {

                // Coupons are handled before the dialog is built from _order, so the dialog is
                // created from the order after this step.
                await clsOrder.ManageCouponAsync(ContextGuid, _order, this);
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                // The awaits above can complete after the control has closed. In that case an
                // empty result is returned and no dialog is opened.
                if (IsDisposed)
                    return ret;
                FrmFastOrderReception frmP = new(ContextGuid, _order);

                if (frmP.ShowDialog(this) == DialogResult.OK)
                {
                    if (_order.FactorType == Document.SalefactorsFromOperator)
                    {
                        var rception = await _order.GetReceptionAsync(EnSystem.Tanzim);

                        // Transfer items are not added to the reception. They only go back to the
                        // caller through ret.
                        ret.AddReturnedValue(await frmP.GetReceptionEnteghalItemsAsync());


                        rception.AddRangeToDetList(await frmP.GetReceptionHavaleItemsAsync(), EnSystem.Tanzim);
                        rception.AddRangeToDetList(await frmP.GetReceptionNaghdItemsAsync(), EnSystem.Tanzim);
                        rception.UserGuid = cashier.Guid;

                      
                        rception.Description = PacketParser.Utilities.GetTranslate("بابت " +
                                               PacketParser.Utilities.GetDisplay<Document>(_order.FactorType) + " شماره ") +
                                               $"({await _order.GetId2Async(EnSystem.Tanzim)})";

                        
                    }
                    else
                    {
                        var pardakht = await _order.GetPardakhtAsync(EnSystem.Tanzim);
                        // As with receptions, transfer items only go back through ret and are not
                        // added to the payment.
                        ret.AddReturnedValue(await frmP.GetPardakhtEnteghalItemsAsync(token));


                        pardakht.AddRangeToBankList(await frmP.GetPardakhtHavaleItemsAsync(), true, EnSystem.Tanzim);
                        pardakht.AddRangeToNaghdList(await frmP.GetPardakhtNaghdItemsAsync(), true, EnSystem.Tanzim);
                        
                        pardakht.UserGuid = cashier.Guid;
                        pardakht.Description = PacketParser.Utilities.GetTranslate("بابت " + PacketParser.Utilities.GetDisplay<Document>(FactorType) + " شماره ") + $"({await _order.GetId2Async(EnSystem.Tanzim)})";

                    }

                    // The print choice is copied from the dialog before the save is triggered.
                    // SaveNaghdAsync and SaveBankAsync follow the same order.
                    _print = frmP._print;
                    BTNSave.PerformClick();
                }

                frmP.Dispose();

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return ret;
        }
        #endregion

        #region Eventها

#if false // another version's row commit (OrderDetailBusiness.Product/Id/Sell_Order, OrderBusiness.Add2DetList): nothing calls it; its members exist nowhere
        /// <summary>
        /// Commits the edited grid row into the order. A row with Id 0 is attached to the order,
        /// its quantity is re-applied, and the grid is saved. When the Quantity column was edited
        /// on a row without a discount, the price is reset to the product's order price.
        /// </summary>
        async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> FillStrAsync()
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new();
            if (!FactorDetailSave_Enable())
                return ret;

            // line only records the last step reached, for the log message. Its values are markers
            // and do not run in sequence.
            int line = 0;
            try
            {



                EntityCache.Business.OrderDetailBusiness det = DGrid.Current;

                line = 5;
                // A row without a product is not committed. The editor-open flag is cleared so the
                // grid does not treat an editor as still open.
                if (det.Product == null)
                {
                    DGrid.editorControlISOpen = false;
                    return ret;
                }

                var prd = await det.GetPrdInfoAsync(EnSystem.Tanzim);

                line = 8;
                decimal _mojudiDaramdKala = prd.GetCount(EnSystem.Tanzim);


              
                line = 9;
                line = 10;
                // Id 0 marks a row not yet in the order's detail list. It is added once and linked
                // back to this order.
                if (DGrid.Current.Id == 0)
                {
                    line = 12;
                    _order.Add2DetList(DGrid.Current, EnSystem.Tanzim);
                    line = 13;
                    DGrid.Current.Sell_Order = _order;
                }


              
                line = 14;
                det.SetQuantity(EnSystem.Tanzim, det.Quantity);
                line = 15;

                line = 29;
                DGrid.SaveAll();
                line = 30;


                // A typed quantity resets the price only on rows without a discount. Discounted
                // rows keep their price.
                if (DGrid.CurrentColumn.Name == nameof(det.Quantity))
                {
                    if (!det.HasDiscount)
                        det.Price = prd.GetSefareshPrice(EnSystem.Tanzim);

                }

                line = 31;


            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{line}");
            }

            return ret;
        }
#endif

        public void Add2ListScaleFactors(ReportSales item)
        {
            _listScaleFactors.Add(item);

        }

        #endregion

        /// <summary>
        /// Clears the panel for a new invoice. _reset is true while the fields are cleared, and the
        /// finally block sets it back to false even when a step throws.
        /// </summary>
        internal async Task ResetFormAsync()
        {
            try
            {
                _reset = true;
                _changed = false;
                ((FormCustom.BaseForm)this.FindForm()).IsFormContentsChanged = false;

                _order = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, FactorType);

                DGrid.LoadData(_order);

                TxtCustomer.Text = "";


                // The discount fields go back to "0" rather than empty.
                TXTDiscount.Text = @"0";
                TXTDiscountPercent.Text = @"0";
                TXTDescription.Text = "";


                factor.ChangeStatus = 0;

                lblId2.Text = (await _order.GetId2Async(EnSystem.Accounting)).ToString();
                // Guid.Empty means no default customer, so the customer box is left empty.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var defaultTafsilGuid = (cashier != null ? await cashier.GetCusGuidAsync(EnSystem.Accounting) : null) ?? Guid.Empty;
                if (defaultTafsilGuid != Guid.Empty)
                {
                    await SetCustomerAsync(defaultTafsilGuid);
                }

                BTNSave.Enabled = true;

                // Calls the sum handler directly so the totals are refreshed after the fields are
                // cleared.
                TXTSum_OnSumChanged(this, new EventArgs());
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            finally
            {
                _reset = false;
            }
        }

        /// <summary>
        /// Replaces the order's customer with the entity found for tafsilGuid. When nothing is
        /// found, only the text box is cleared and the order's customer is left as it was.
        /// </summary>
        public async Task SetCustomerAsync(Guid tafsilGuid, bool fromSave = true)
        {
            try
            {


                var entity = await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.Accounting, tafsilGuid);


                if (entity != null)
                {
                    // The order holds this one customer; a pick (fromSave) also writes its code.
                    await _order.SetTafsilGuid(tafsilGuid, EnSystem.Accounting);
                    TxtCustomer.Text = entity.FullName;
                    if (fromSave)
                        TxtCode.Text = entity.Code.ToString();
                }
                else
                {
                    TxtCustomer.Text = "";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        public void SaveNaghdi()
        {
            BTNNaghd.PerformClick();
        }

        public void FocusName()
        {
            TxtCustomer.Focus();
        }

        public void SET_CID()
        {

        }

#if false // another version's loader (cBtnNew/cBtnEdit, InfoAsync, GlobalClsFunction): nothing calls it (FRMSell uses SetContextGuidAsync); its names exist nowhere
        /// <summary>
        /// Applies insert and update permissions to the new and edit buttons, then resets the panel
        /// to an empty invoice.
        /// </summary>
        public async Task LoadDataAsync(string contextGuid,IMenuAccess _menu,PacketParser.BusinessLayer.Interfaces.IMessageSender _sender)
        {
            InfoAsync();

            cBtnNew.Enabled = _menu.CanInsert;
            cBtnEdit.Enabled = _menu.CanUpdate;


            // This block runs only in designer mode.
            if (PacketParser.Utilities.IsDesigneMod)
            {
                Stimulsoft.Base.StiLicense.LoadFromString("YOUR_STIMULSOFT_LICENSE_KEY");
                GlobalClsFunction.CheckIsRalvoTixSjbMod(ContextGuid);
            }
            chbBackSell.Checked = false;
            await ResetFormAsync();
            this.Focus();

            chbBackSell.Checked = false;


            // The tax label is shown only for Document.Factor.
            if (FactorType != Document.Factor)
            {
                lblTax.Visible = false;
            }




        }
#endif

        /// <summary>
        /// Refreshes the discount, totals and tax from _order on the UI thread. BeginInvoke needs a
        /// created window handle, so the loop polls every 100 ms for up to 60 s (at most about 600
        /// checks). It gives up quietly if the control is disposed or the time runs out.
        /// </summary>
        private async Task Str_OnSumChanged(object sender, EventArgs e)
        {
            int line = 0;
            try
            {
                CancellationToken ct = new CancellationTokenSource(60 * 1000).Token;

                if (IsDisposed)
                    return;

                line = 1;
                while (!IsHandleCreated)
                {


                    await Task.Delay(100);

                    if (IsDisposed || ct.IsCancellationRequested)


                        return;
                }
                line = 1;
                // The lambda captures line, so steps inside it update the same variable that the
                // outer catch logs.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed)
                        {
                            return;
                        }

                        line = 2;
                        // A focused field is not overwritten, so a discount being typed is not
                        // replaced mid-edit.
                        if (!TXTDiscount.Focused)
                        {
                            TXTDiscount.Value = _order.Discount;
                        }

                        line = 2;
                        if (!TXTDiscountPercent.Focused)
                        {
                            TXTDiscountPercent.Text = _order.DiscountPercentString;
                        }

                        line = 3;
                        TXTTotalSum.Value = _order.TotalSum;
                        line = 4;
                        TXTSum.Value = _order.SumKala;

                        line = 5;

                        lblTax.Text = _order.Tax.ToString("N0");



                        CalcRemFactor();

                        line = 6;


                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, $"#Line_{line}");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, $"#Line_{line}");
            }
        }

        public async Task LoadDataAsync(Guid custGuid)
        {
            await NextFactorAsync();
        }

        public void Escape()
        {
            if (ucCustomers1.Visible)
            {
                ucCustomers1.Visible = false;
            }
        }

        #region گرید فاکتور

        /// <summary>
        /// Sets the current row's quantity from text. A value at or below 0, or at or above 10000,
        /// becomes 1. For example, "0" or "12000" gives 1 and "2.5" gives 2.5. For scale products
        /// with listening enabled, the scale form supplies the quantity and the typed value is
        /// ignored. Cancelling that form leaves the row unchanged.
        /// </summary>
        public async Task SetRowQtAsync(string value)
        {
            try
            {
                if (DGrid.RowCount <= 0 || DGrid.CurrentRow == null)
                {
                    return;
                }

                var _setting = await EntityCache.Business.LocalSettingBusiness.GetScaleSettingsAsync(ContextGuid);

                float qt = PacketParser.Utilities.ParseTofloat(value);
                if (qt <= 0 || qt >= 10000)
                    qt = 1;
                EntityCache.Business.OrderDetailBusiness item = DGrid.Current;
                var fullPrd = await item.GetPrdInfoAsync(EnSystem.Accounting);
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                if ((await fullPrd.GetScaleStatusAsync()))
                {
                    if (cashier.Settings.Sell.ScaleListenEnable)
                    {
                        var frm = new FRMScale_ReadDisplay(ContextGuid, item, false);
                        FormCustom.Utilities.CheckVisibility(this, "SetRowQtAsync");
                        if (frm.ShowDialog(this) != DialogResult.OK)
                            return;
                    }
                    else
                    {
                        await item.SetQuantityAsync(EnSystem.Tanzim, (decimal)qt);
                    }

                }
                else
                    await item.SetQuantityAsync(EnSystem.Tanzim, (decimal)qt);


                // A row whose quantity ends at 0 or below is disposed and removed from the grid.
                if (item.Quantity <= 0)
                {

                    item.Dispose();
                    DGrid.DeleteCurrentRow();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Adds qt to the current quantity. qt may be negative. For example, quantity 3 with qt -3
        /// gives 0, and the row is removed. The grid status is set to update before the change.
        /// </summary>
        public async Task AddRowQtAsync(decimal qt)
        {
            try
            {
                if (DGrid.RowCount <= 0 || DGrid.CurrentRow == null)
                {
                    return;
                }

                int index = DGrid.CurrentRow.Index;

                EntityCache.Business.OrderDetailBusiness item = DGrid.Current;
                DGrid.Status = EntityChangeSt.Edited;
                await item.SetQuantityAsync(EnSystem.Tanzim, item.Quantity + qt);


                if (item.Quantity <= 0)
                {

                    item.Dispose();
                    DGrid.DeleteCurrentRow();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion



        /// <summary>
        /// Loads an order by guid and fills every field from it. The linked token cancels on the
        /// caller's token or after 60 s, whichever comes first.
        /// </summary>
        public async Task LoadFactorAsync(Guid guid, CancellationToken baseToken = default)
        {
            try
            {
                _reset = true;
                _order = await OrderBusiness.GetAsync(ContextGuid, guid);

                using var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(baseToken, new CancellationTokenSource(60 * 1000).Token);
                var token = linkedTokenSource.Token;


                if (_order == null)
                    return;

                chbBackSell.Checked = _order.FactorType == Document.Factorforoshandeh;

                if (FactorType != Document.Factor)
                {
                    lblTax.Visible = false;
                }


                TXTDescription.Text = _order.Description;

               
                await SetCustomerAsync(_order.GetTafsilGuid());
                


                BTNSave.FinaliseComponent();
                BTNNaghd.FinaliseComponent();

                TXTDiscount.Value = _order.Discount;
                TXTDiscountPercent.Text = _order.DiscountPercentString;


                TXTTotalSum.Value = _order.TotalSum;
                lblId2.Text = (await _order.GetId2Async(token)).ToString();
                // Saving is enabled only while the loaded order can still be updated.
                BTNSave.Enabled = await _order.CanUpdateAsync();

                TXTSum.Value = _order.SumKala;
                
                DGrid.Status = EntityChangeSt.None;

                // Request documents use the matching order type in the grid. PurchaseRequest maps
                // to SefareshKharid and SellFromRequest maps to SefareshForosh. Every other type
                // is passed through unchanged.
                if (FactorType == Document.PurchaseRequest)
                    DGrid.FactorType = Document.SefareshKharid;
                else if (FactorType == Document.SellFromRequest)
                    DGrid.FactorType = Document.SefareshForosh;
                else 
                    DGrid.FactorType = FactorType;

                DGrid.factor = _order;

                CMBPriceType.SelectedIndex = (int)_order.PriceType;



                decimal tax = _order.Tax;
                lblTax.Text = tax.ToString("N0");

                _reset = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Moves to the previous invoice. With unsaved changes the user is asked first: Yes saves,
        /// No discards, and Cancel stays and re-enables the button. Cancel is the default button.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> PreFactorAsync()
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new();
            int line = 0;
            try
            {
                chbBackSell.Enabled = false;
                line = 1;
             
                var cash = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                line = 2;
                await cash.GetUserAsync();

                line = 3;
                if (_changed)
                {
                    switch (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به اعمال تغییرات هستید؟"),
                                PacketParser.Utilities.GetTranslate("خطا"),
                                MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign))
                    {
                        case DialogResult.No:
                            break;
                        case DialogResult.Yes:
                            _reset = false;
                            BTNSave.PerformClick();
                            break;
                        case DialogResult.Cancel:
                            BTNPre.Enabled = true; ;
                            return res;
                    }

                }
                line = 4;
                EnableItems();
                line = 5;

                OrderBusiness? preOrder = null;

                // From a loaded order, the previous one is looked up relative to it. From a new
                // invoice, browsing starts at the last order up to today's 23:59:59, and is kept
                // only if it is dated today.
                if (_order?.ChangeStatus == PacketParser.Entities.EntityChangeSt.Edited)
                    preOrder = await OrderBusiness.GetPreviewsAsync(ContextGuid, EnSystem.Tanzim, _order.Guid, _order.FactorType);
                else
                {
                    preOrder = await OrderBusiness.GetLastOrderAsync(ContextGuid, _order.FactorType, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59));
                    if (preOrder != null)
                    {
                        // Comparing dates only drops any order from an earlier day. With no order
                        // today, the form is reset.
                        if (preOrder.GetDate().Date != DateTime.Now.Date)
                        {
                            preOrder = null;
                        }

                    }
                }

                line = 9;
                if (preOrder == null)
                {
                    line = 122;

                    line = 123;
                    await ResetFormAsync();

                    line = 124;
                     // After the reset, the id label shows 0.
                     lblId2.Text = "0";

                    line = 125;
                    return res;
                }
                _order = preOrder;


                line = 16;
                CancellationToken ct = new CancellationTokenSource(60 * 1000).Token;
                await LoadFactorAsync(_order.Guid, ct);

                line = 17;

                // An order that can no longer be updated is still shown, but with editing controls
                // disabled.
                if (!await _order.CanUpdateAsync())
                {
                    line = 20;
                    DisableItem();

                    return res;
                }

                _changed = false;
                ((FormCustom.BaseForm)this.FindForm()).IsFormContentsChanged = false;


            }
            catch (Exception e)
            {
                Log.Error(e, $"Line:{line}");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Mirror of PreFactorAsync that steps forward. With unsaved changes it asks the same
        /// Yes/No/Cancel question, and from a new invoice it starts at today's last order.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> NextFactorAsync()
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new();
            try
            {
                chbBackSell.Enabled = false;

                var cash = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                await cash.GetUserAsync();



                if (_changed)
                {
                    switch (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به اعمال تغییرات هستید؟"),
                                PacketParser.Utilities.GetTranslate("خطا"),
                                MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign))
                    {
                        case DialogResult.No:
                            break;
                        case DialogResult.Yes:
                            _reset = false;

                            BTNSave.PerformClick();

                            break;
                        case DialogResult.Cancel:
                            BTNNext.Enabled = true;
                            ; return res;
                    }

                }

                
                EnableItems();
                OrderBusiness? nextOrder = null;
                if (_order?.ChangeStatus == PacketParser.Entities.EntityChangeSt.Edited)
                    nextOrder = await OrderBusiness.GetNextAsync(ContextGuid, EnSystem.Tanzim, _order.Guid, _order.FactorType);
                else
                    {
                nextOrder = await OrderBusiness.GetLastOrderAsync(ContextGuid, _order.FactorType, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59));

                    if (nextOrder != null)
                    {
                        if (nextOrder.GetDate().Date != DateTime.Now.Date)
                        {
                            nextOrder = null;
                        }

                    }

                    }
                if (nextOrder == null)
                {


                    await ResetFormAsync();
                    return res;
                }



                _order = nextOrder;

                CancellationToken ct = new CancellationTokenSource(60 * 1000).Token;
                await LoadFactorAsync(_order.Guid, ct);

                if (!await _order.CanUpdateAsync())
                {
                    DisableItem();
                    return res;
                }

                _changed = false;
                ((FormCustom.BaseForm)this.FindForm()).IsFormContentsChanged = false;


            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        public void MoveDown()
        {
            DGrid.MoveDown();
        }

        public void MoveUp()
        {
            DGrid.MoveUp();
        }

        public void FocusDescription()
        {
            TXTDescription.Focus();
        }

        public void FocusPrice()
        {
            DGrid.FocusPrice();
        }

        public void UpdateScroll()
        {
            DGrid.UpdateScroll();
        }

        public bool DeleteRow()
        {
            try
            {
                if (DGrid.RowCount <= 0 || DGrid.CurrentRow == null)
                {
                    return false;
                }

                DGrid.DeleteCurrentRow();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        /// <summary>
        /// Chooses the account for a full-amount receipt. For cash, the cashier's fund is used when
        /// set. Otherwise bankId picks one of the cashier's four banks. Cash with no fund and
        /// bankId 0 falls to default and adds nothing.
        /// </summary>
        private async Task SetReceptionAsync(int bankId, bool naghd)
        {
            try
            {
              

                var cash = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                if (naghd)
                {
                    if (cash.SandoghGuid != Guid.Empty)
                    {
                        await SetReceptionAsync(cash.SandoghGuid, HesabType.Sandogh);
                        return;
                    }
                }

                // bankId 1 to 4 map to BankGuid1 to BankGuid4. An unset bank (Guid.Empty) adds
                // nothing.
                switch (bankId)
                {
                    default:
                        return;
                    case 1:
                        if (cash.BankGuid1 != Guid.Empty)
                        {
                            await SetReceptionAsync(cash.BankGuid1, HesabType.Bank);
                        }

                        return;
                    case 2:
                        if (cash.BankGuid2 != Guid.Empty)
                        {
                            await SetReceptionAsync(cash.BankGuid2, HesabType.Bank);
                        }

                        return;
                    case 3:
                        if (cash.BankGuid3 != Guid.Empty)
                        {
                            await SetReceptionAsync(cash.BankGuid3, HesabType.Bank);
                        }

                        return;
                    case 4:
                        if (cash.BankGuid4 != Guid.Empty)
                        {
                            await SetReceptionAsync(cash.BankGuid4, HesabType.Bank);
                        }

                        return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Adds one receipt for the whole TXTTotalSum to the order's reception. Sandogh adds a cash
        /// item and Bank adds a received transfer. Other types add nothing, and a null guid is
        /// stored as Guid.Empty.
        /// </summary>
        private async Task SetReceptionAsync(Guid? hesabGuid,HesabType type)
        {
            try
            {
                var price = TXTTotalSum.Value;

                switch (type)
                {
                    case HesabType.Sandogh:
                        ReceptionNaghdBusiness naghd = new ReceptionNaghdBusiness(ContextGuid);


                        naghd.TafsilGuid = hesabGuid ?? Guid.Empty;
                        naghd.DateM = DateManagment.DateM;
                        naghd.Description = "";

                        naghd.SetPrice(EnSystem.Tanzim, price);

                        (await _order.GetReceptionAsync(EnSystem.Tanzim)).AddToDetList(naghd, EnSystem.Tanzim);
                        break;
                    case HesabType.Bank:
                        ReceptionHavaleBusiness havale = new ReceptionHavaleBusiness(ContextGuid);


                        havale.TafsilGuid = hesabGuid ?? Guid.Empty;
                        havale.Date = DateManagment.DateM;
                        havale.Number = "";
                        havale.HavaleType = ENHavaleType.Normal;
                        havale.SetPrice(EnSystem.Tanzim, price);
                        (await _order.GetReceptionAsync(EnSystem.Tanzim)).AddToDetList(havale, EnSystem.Tanzim);



                        break;
                }


            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Records the total as cash, sets the print flag and triggers a save. It returns true once
        /// the save is triggered. Reception errors are logged inside SetReceptionAsync, so this
        /// still returns true if no receipt was added.
        /// </summary>
        public async Task<bool> SaveNaghdAsync(bool printAfter)
        {
            try
            {
                await SetReceptionAsync(0, naghd: true);
                _print = printAfter;

                
                BTNSave.PerformClick();

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        public async Task<bool> SaveBankAsync(short bankId, bool printAfter)
        {
            try
            {
                await SetReceptionAsync(bankId, false);

                _print = printAfter;
                // Every bankId, including values outside 1 to 4, triggers the same save and
                // returns true.
                switch (bankId)
                {
                    case 1:

                        BTNSave.PerformClick();
                        return true;
                    case 2:

                        BTNSave.PerformClick();
                        return true;
                    case 3:

                        BTNSave.PerformClick();
                        return true;
                    case 4:

                        BTNSave.PerformClick();
                        return true;
                    default:

                        BTNSave.PerformClick();
                        return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }

        public async Task<bool> Factor_NewAsync()
        {
            try
            {
                await ResetFormAsync();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// The navigation wrappers always return true. The actual work runs in the button click
        /// handlers.
        /// </summary>
        public bool Factor_Last()
        {
            BTNLast.PerformClick();
            ;
            return true;
        }

        public bool Factor_First()
        {
            BTNFirst.PerformClick();
            ;
            return true;
        }

        public bool Factor_Next()
        {
            BTNNext.PerformClick();
            ;
            return true;
        }

        public bool Factor_Previws()
        {
            BTNPre.PerformClick();
            ;
            return true;
        }

        /// <summary>
        /// Cancels the current invoice. When no report exists for the order, it only starts a new
        /// invoice. When removal reports an error, the form keeps the order and false is returned.
        /// </summary>
        public async Task<bool> EbtalAsync()
        {
            try
            {
                var report = await OrderBusiness.GetReportAsync(ContextGuid, _order.Guid);

                if (report == null)
                {
                    return await Factor_NewAsync();
                }

                if ((await clsOrder.RemoveAsync(ContextGuid, this.FindForm(),_order.Guid, _order.FactorType)).HasError)
                    return false;

                await ResetFormAsync();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }


        #region EnableDisable
        /// <summary>
        /// EnableItems and DisableItem toggle the same set of controls. Keep the two lists in step
        /// when controls are added.
        /// </summary>
        private void EnableItems()
        {
            try
            {
                BTNNaghd.Enabled = true;
                BTNSave.Enabled = true;
                TXTDiscount.Enabled = true;
                TXTDiscountPercent.Enabled = true;
                TXTDescription.Enabled = true;
                CMBPriceType.Enabled = true;
                DGrid.Enabled = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void DisableItem()
        {
            try
            {
                BTNNaghd.Enabled = false;
                BTNSave.Enabled = false;
                TXTDiscount.Enabled = false;
                TXTDiscountPercent.Enabled = false;
                TXTDescription.Enabled = false;
                CMBPriceType.Enabled = false;
                DGrid.Enabled = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
    }
}
