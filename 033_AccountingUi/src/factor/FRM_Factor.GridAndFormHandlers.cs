using PayamakUi;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using FormCustom.Cache;
using FormCustom.LockService.Class;
using FormCustom;
using AccountingUi.Setting.ApllicationSettings;
using Utilities = FormCustom.Utilities;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Stimulsoft.Report;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Filters;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.SanadStatusReport;
using Serilog;

namespace AccountingUi.factor
{
    public partial class FRM_Factor : MessageSenderCacheBaseForm
    {
        List<TableRelationShipBusiness> _SanadList = new List<TableRelationShipBusiness>();
        TaskCompletionSource<bool> loadInvokeFinished = new TaskCompletionSource<bool>();

        /// <summary>
        /// The order and the cashier are checked before any control is built. Errors inside Init
        /// are only logged, so the form still opens.
        /// </summary>
        public FRM_Factor(CashierBusiness currentCashier, string contextGuid, OrderBusiness order, IMenuAccess _menu = null, bool changePishFactorToOrder = false) : base(contextGuid)
        {
            if (order is null) { throw new Exception("order is null!!"); }
            if (currentCashier is null) { throw new NullReferenceException(nameof(currentCashier)); }

            try
            {
                InitializeComponent();
                this.currentCashier = currentCashier;
                OK_Click += BTNSave_Click;
                Init(order, _menu, changePishFactorToOrder);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // Setup assigns values that would otherwise count as user edits, so the changed
                // flag is cleared once construction ends.
                IsFormContentsChanged = false;
            }
        }

        /// <summary>
        /// This returns silently if cancelled or disposed. It checks again after every 100 ms wait
        /// for the window handle, so the visitor box is only updated once the form's window exists.
        /// </summary>
        async Task DGrid_OnVisitorChanged(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }

                await TXTVisitor.SetOrderAsync(_order, Access);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Each of the four visitor handlers stores its choice in its own slot, B1 to B4, on the
        /// order.
        /// </summary>
        private async Task TXTVisitor_SelectVisitor1(Guid visitorTafsilGuid)
        {
            await _order.SetB1TafsilGuidAsync(visitorTafsilGuid, system);
        }
        private async Task TXTVisitor_SelectVisitor2(Guid visitorTafsilGuid)
        {
            await _order.SetB2TafsilGuidAsync(visitorTafsilGuid, system);
        }
        private async Task TXTVisitor_SelectVisitor3(Guid visitorTafsilGuid)
        {
            await _order.SetB3TafsilGuidAsync(visitorTafsilGuid, system);
        }
        private async Task TXTVisitor_SelectVisitor4(Guid visitorTafsilGuid)
        {
            await _order.SetB4TafsilGuidAsync(visitorTafsilGuid, system);
        }

        private Task DGrid_OnChanged(OrderDetailBusiness sender, CancellationToken token)
        {
            try
            {
                // A missing order or item list counts as 0. For example, rows with quantities 2
                // and 3.5 show 5.5.
                LBLFactorCounter.Text = Utilities.GetTranslate(string.Format("جمع مقدار: {0}", (double)(_order?.ListKala?.Sum(p => p.Quantity) ?? 0)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        private async Task DGrid_OnCurrentChanged(ProductCompactBusiness prd, CancellationToken token)
        {
            try
            {
                token = CancellationTokenSource.CreateLinkedTokenSource(token, new CancellationTokenSource(60000).Token).Token;
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                if (prd != null)
                {
                    var image = await AccountingUi.Assistance.FileInfoCreator.LoadProductDefaultPictureAsync(prd, token);
                    if (!token.IsCancellationRequested)
                        PIC.Image = image;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Init(OrderBusiness order, IMenuAccess _menu, bool changePishFactorToOrder = false)
        {
            try
            {
                // The Task.Run calls in this method are fire-and-forget. Exceptions inside them
                // are not caught by this try block.
#if false // another version's cheque panel (UcChequeInfo): the window has no such control and nothing else feeds it.
                Task.Run(async () => await UcChequeInfo.ConfigUc("", false, Access));
#endif
                _order = order;
                this.changePishFactorToOrder = changePishFactorToOrder;
                // A FactorForooshAvalie order, or a type 206 order, never affects the kardex. The
                // flag is cleared before the grid and other controls receive the order.
                if (_order.FactorType == Document.FactorForooshAvalie || (int)_order.FactorType == 206)
                {
                    if (_order.KardexAffective)
                    {
                        _order.KardexAffective = false;
                    }
                }

                // Access must be set before the controls below read it, including TXTVisitor,
                // UC_SellSandogh2 and DGrid.ConfigGrid.
                Access = _menu;
#if false // another version's UserAdd/UserEdit, which no part holds; the layout step (FRM_Factor.Shown.cs) sets the save buttons from OrderBusiness.CanInsertAsync/CanUpdateAsync.
                Task.Run(UserAdd);
                Task.Run(UserEdit);
#endif
                ucSanadStatusReportSelect1.OnId2Changed += UcSanadStatusReportSelect1_OnId2Changed;

                // Each child control gets this form's context before it is configured or handed
                // the order.
                TXTDescription.ContextGuid = ContextGuid;
                TXTSearch.ContextGuid = ContextGuid;
                DGrid.ContextGuid = ContextGuid;
                UcSanad1.ContextGuid = ContextGuid;
                TXTVisitor.ContextGuid = ContextGuid;
                TXTVisitor.SetOrderAsync(_order, Access);
                UC_SellSandogh2.ContextGuid = ContextGuid;
                UC_SellSandogh2.Access = Access;
                DGrid.ConfigGrid(new LkClientManager(ContextGuid, this), _order, Access, this);
                DGrid.OnCurrentChanged += DGrid_OnCurrentChanged;
                DGrid.OnVisitorChanged += DGrid_OnVisitorChanged;
                DGrid.OnChanged += DGrid_OnChanged;
                DGrid.Font = ApllicationSettings.APPSettings.Font;
                DGrid.Focus();

                ucTafsilSelecteor.SetContextGuid(ContextGuid, Access);
                ucTafsilSelecteor.MoeinSelected += UcTafsilSelecteor_MoeinSelected;
                ucTafsilSelecteor.TafsilSelected += UcTafsilSelecteor_TafsilSelected;

                Task.Run(LoadInvokeAsync);
                _BarCode = new BarCode.Input();
                // Form_KeyDown passes every key to this reader before handling any shortcut.
                _BarCode.BarCodeDetectEvent += _BarCode_BarCodeDetectEvent;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The order's tafsil is set first so that the customer labels are refreshed from the new
        /// value. The form is marked as changed even if either step fails.
        /// </summary>
        private async void UcTafsilSelecteor_TafsilSelected(Guid guid)
        {
            try
            {
                await _order.SetTafsilGuid(guid, system);
                await DisplayCustomerLablesAsync(default, false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                IsFormContentsChanged = true;
            }
        }

        /// <summary>
        /// The form is marked as changed even if assigning the moein fails.
        /// </summary>
        private void UcTafsilSelecteor_MoeinSelected(Guid guid)
        {
            try
            {
                _order.MoeinGuid = guid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                IsFormContentsChanged = true;
            }
        }

        /// <summary>
        /// Each production change cancels the previous colour pass and starts a new one with a
        /// 6-second budget. Only the latest change repaints the UI, and a pass still waiting for
        /// the window handle gives up when it is cancelled or times out.
        /// </summary>
        private async Task _order_OnTolidChanged(object sender, EventArgs e)
        {
            try
            {
                _changeUiColorToken?.Cancel();
                _changeUiColorToken = new CancellationTokenSource(6000);
                var token = _changeUiColorToken.Token;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                SetUiForTolid(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A change of ordinal only marks the form as changed.
        /// </summary>
        private Task _order_OnOrdinalChanged(object sender, PacketParser.EventArgs.Sanad.OrdinalChangedEventArgs e)
        {
            try
            {
                IsFormContentsChanged = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        private void UC_SellSandogh2_OnFareChanged(Guid fareMoeinGuid, Guid fareTafsilGuid)
        {
            try
            {
                // The fare accounts chosen in the cash box are copied straight onto the order.
                _order.FareTafsilGuid = fareTafsilGuid;
                _order.FareMoeinGuid = fareMoeinGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void LBLDate_Click(object sender, EventArgs e)
        {
            await ChangeNumberOrDateAsync();
        }

        private void SubButton_Click(object sender, EventArgs e)
        {
            try
            {
                // A linked production sheet is required. Without one, only an error is shown.
                if (_order.Tolid == null)
                {
                    this.ShowError(Utilities.GetTranslate("برگه تولید متصل یافت نشد"), "خطا");
                    return;
                }
                Tolid.FRMTolid frm = new Tolid.FRMTolid(ContextGuid, _order.Tolid, Access, false);
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BTNAddNewRow_Click(object sender, EventArgs e)
        {
            try
            {

                // The grid gets focus first so that the new row is added to it.
                DGrid.Focus();
                await DGrid.AddCurrentRowAsync(true);
                IsFormContentsChanged = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BTNEditCurrentRow_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount == 0)
                { MessageBox.Show(this, Utilities.GetTranslate("هیچ سطری برای ویرایش وجود ندارد."), Utilities.GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign); }
                DGrid.Focus();
                await DGrid.EditCurrentRowAsync();
                IsFormContentsChanged = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNDeleteRow_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                if (MessageBox.Show(this, Utilities.GetTranslate("مایل به حذف سطر جاری هستید ؟"), Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
                {
                    DGrid.DeleteCurrentRow();
                }
                IsFormContentsChanged = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task ShowSellerOrdersAsync()
        {
            try
            {
                // The seller invoice number is normalised and stripped of non-digits before it is
                // used to look up FactorPishBarguiri orders.
                OrderFilter orderFilter = new OrderFilter() { SellerOrderNumber = PacketParser.Text.RemoveNoNumbers(PacketParser.Text.FixString(Txt_SellerFactorNO.Text)), FactorType = Document.FactorPishBarguiri };
                var frmP = new FRMOrderMain(ContextGuid, orderFilter, false, Access);
                Utilities.CheckVisibility(this);
                await frmP.ShowAsync(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Keys go to the barcode reader and the tafsil selector first, then through the shortcut
        /// switch below.
        /// </summary>
        private async void Form_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                _BarCode.KeyDown(ref e);

                ucTafsilSelecteor.FormOnKeyDown(e);
                switch (e.KeyCode)
                {
                    // Shift+Insert adds a service row only when that button is both visible and
                    // enabled. Plain Insert adds a normal row.
                    case Keys.Insert:
                        {
                            if (e.Shift)
                            {
                                if (BTNAddNewServiceRow.Visible && BTNAddNewServiceRow.Enabled)
                                    BTNAddNewServiceRow.PerformClick();
                                break;
                            }
                            BTNAddNewRow.PerformClick();
                            break;
                        }
                    // Escape closes without a prompt only when nothing changed. With unsaved
                    // changes the key is ignored.
                    case Keys.Escape:
                        {
                            if (IsFormContentsChanged)
                            {
                                break;
                            }
                            DialogResult = DialogResult.Cancel;
                            Close();
                            break;
                        }
                    // On the second tab the document control sees Enter first. After that, the
                    // focused control decides what happens. The search box runs a search, the
                    // seller number opens matching orders, and the description keeps Enter for
                    // itself. Otherwise an empty grid gets a blank row before the key is passed to
                    // it.
                    case Keys.Return:
                        {
                            if (TabControl1.SelectedIndex == 1)
                            {
                                UcSanad1.OnKeyDown(sender, e);
                            }

                            var activeControl = ActiveControl.Name;
                            if (activeControl == TXTSearch.Name)
                            {
                                Search(e);
                                break;
                            }

                            if (activeControl == Txt_SellerFactorNO.Name)
                            {
                                await ShowSellerOrdersAsync();
                                return;
                            }

                            if (activeControl == TXTDescription.Name)
                            {
                                break;

                            }

                            if (DGrid.RowCount <= 0)
                            {
                                await DGrid.AddEmpRowAsync();
                            }
                            // Enter is not forwarded to the grid while the document control has
                            // focus.
                            if (activeControl != UcSanad1.Name)
                            {
                                DGrid.Dgrid_KeyDown(sender, e);
                            }
                            break;
                        }
                    case Keys.P:
                        {
                            if (e.Control)
                                await PrePrintAsync(null);
                            break;
                        }
                    case Keys.J:
                        {
                            if (e.Shift)
                            {
                                await ChangeNumberOrDateAsync();
                            }
                            break;
                        }
                    case Keys.T:
                        {
                            if (e.Control)
                            {
                                await TaxInformationAsync();
                            }
                            break;
                        }
                    // Function keys are handled in this nested switch.
                    default:
                        {
                            switch (e.KeyCode)
                            {
                                case Keys.F2:
                                    {
                                        // Alt+F2 opens the document list. Plain F2 jumps to search
                                        // unless the description has focus, so it does not take
                                        // focus away from the description.
                                        if (e.Alt)
                                        {
                                            BTNListAsnad.PerformClick();
                                            return;
                                        }
                                        if (TXTDescription.Focused == false)
                                        {
                                            TXTSearch.Focus();
                                            TXTSearch.SelectAll();
                                        }
                                        break;
                                    }
                                case Keys.F3:
                                    {
                                        TXTSanadNO.Focus();
                                        TXTSanadNO.SelectAll();
                                        break;
                                    }
                                case Keys.F4:
                                    {
                                        // These two checks never both apply. Every type except
                                        // FactorPishBarguiri saves a cash entry, while
                                        // FactorPishBarguiri moves to the seller invoice number.
                                        if (_order.FactorType != Document.FactorPishBarguiri)
                                        {
                                            await SaveCashAsync();
                                        }

                                        if (_order.FactorType == Document.FactorPishBarguiri)
                                        {
                                            Txt_SellerFactorNO.Focus();
                                            Txt_SellerFactorNO.SelectAll();
                                        }
                                        break;
                                    }
                                case Keys.F5:
                                    {
                                        BTNSave.PerformClick();
                                        break;
                                    }
                                case Keys.F6:
                                    {
                                        TXTDescription.Focus();
                                        break;
                                    }
                                case Keys.F7:
                                    {
                                        BTNEditCurrentRow.PerformClick();
                                        break;
                                    }
                                case Keys.F8:
                                    {
                                        BTN_AddKhazane.PerformClick();
                                        break;
                                    }
                                case Keys.F9:
                                    {
                                        BtnKala.PerformClick();
                                        break;
                                    }
                                case Keys.F10:
                                    {
                                        BtnCustomer.PerformClick();
                                        break;
                                    }
                                case Keys.F11:
                                    {
                                        BtnKalaCustomer.PerformClick();
                                        break;
                                    }
                                case Keys.F12:
                                    {
                                        Calc.show(ContextGuid, this);
                                        break;
                                    }
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The customer is loaded through the order's tafsil and edited in a modal window. The
        /// labels are refreshed afterwards with a 60-second limit.
        /// </summary>
        private async void EditCustomer(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    string contextGuid = ContextGuid;
                    var _cus = await CusBusiness.GetAsync(ContextGuid, system, _order.GetTafsilGuid());
                    var frm = new Customers.Customers.frmCustomerNewMaster(contextGuid, _cus);
                    Utilities.CheckVisibility(this);
                    frm.ShowDialog(this);
                    var token = new CancellationTokenSource(60000).Token;
                    await DisplayCustomerLablesAsync(token, true);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// The handler unsubscribes itself from the closed form.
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
        /// Only text the user types while the box has focus is copied into the order. Text set from
        /// code, such as the recalculated amount from the percent box, is not copied back, so the
        /// two boxes never feed each other in a loop.
        /// </summary>
        private void TXTDiscount_TextChanged(object sender, EventArgs e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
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
        }


        private void TXTDescription_GotFocus(object sender, EventArgs e)
        {
            TXTDescription.BackColor = TXTDiscount.BackColorTextBoxWhenFocus;
        }

        private void TXTDescription_LostFocus(object sender, EventArgs e)
        {
            TXTDescription.BackColor = TXTDiscount.BackColorTextBoxWhenLostFocus;
        }

        /// <summary>
        /// Tab is passed on with SendKeys to move to the next field.
        /// </summary>
        private void TXTDescription_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
            {
                SendKeys.Send("{Tab}");
            }
        }

        /// <summary>
        /// No prompt is shown when nothing changed or the order was removed. Otherwise it is shown
        /// only when saving is possible, the document is still in SanadSt.RegisterTemp and the grid
        /// has rows. Yes saves, Cancel keeps the form open, and No closes without saving.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    if (!IsFormContentsChanged || _orderHasBeenDeleted)
                    {
                        return;
                    }

                    if (BTNSave.Enabled && _order.SanadSt == SanadSt.Movaghat)
                    {
                        if (DGrid.RowCount > 0)
                        {
                            switch (MessageBox.Show(this, Utilities.GetTranslate("مایل به اعمال تغییرات هستید ؟"), Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button3, MessageBoxOptions.RightAlign))
                            {
                                case DialogResult.Yes:
                                    {
                                        BTNSave.PerformClick();
                                        e.Cancel = true;
                                        break;
                                    }
                                case DialogResult.Cancel:
                                    {
                                        e.Cancel = true;
                                        break;
                                    }
                                case DialogResult.No:
                                    {
                                        break;
                                    }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Sales types record a reception, while FactorPishBarguiri and BarnameKharid record a
        /// payment. All other types, listed or not, do nothing.
        /// </summary>
        private async void BTN_AddKhazane_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_order.FactorType)
                {
                    case Document.FactorForooshValie:
                    case Document.BarnameFoosh:
                        await AddReceptionAsync();
                        break;
                    case Document.FactorPishBarguiri:
                    case Document.BarnameKharid:
                        await AddPardakhtAsync();
                        break;
                    case Document.FactorKharidValie:
                    case Document.FactorKharidAvalie:
                    case Document.FactorForooshAvalie:
                    case Document.AvalieFroush:
                    case Document.AvalieKharid:
                    case Document.VosoolPish:
                    case Document.PardakhtPish:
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
        /// Validation errors stop the removal before anything is asked, and the finally block shows
        /// them. Warnings or information need an explicit Yes. Answering anything else ends quietly
        /// and leaves the form open.
        /// </summary>
        private async void TSBDelete_ButtonClick(object sender, EventArgs e)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                bool operationCancelledByUser = false;
                try
                {
                    IsFormContentsChanged = false;
                    if (TSBDelete.Enabled && TSBDelete.Visible)
                    {
                        ret.AddReturnedValue(await _order.CheckValidationAsync(system, true, "", default));

                        if (ret.HasError)
                            return;

                        if (ret.HasWarning || ret.HasInformation)
                        {
                            var message = Utilities.GetDisplay(_order.FactorType);
                            var orderCounting =  await _order.GetId2Async(system);

                            FrmShowErrorMessage frm = new FrmShowErrorMessage(ContextGuid, ret, Utilities.GetTranslate($"هشدار در ابطال { message } ({orderCounting})"), MessageBoxButtons.YesNo);
                            if (frm.ShowDialog(this) != DialogResult.Yes)
                            {
                                operationCancelledByUser = true;
                                return;
                            }
                            frm.Dispose();
                        }

                        // Once the removal succeeds, _orderHasBeenDeleted stops OnFormClosing from
                        // offering to save. The form then closes with OK.
                        IsFormContentsChanged = true;

                        // The Guid is read through the BaseSanadBusiness<OrderBusiness> type, not
                        // through OrderBusiness directly.
                        ret.AddReturnedValue(await clsOrder.RemoveAsync(ContextGuid, this, ((BaseSanadBusiness<OrderBusiness>)_order).Guid,
                            _order.FactorType));

                        if (!ret.HasError)
                        {
                            _orderHasBeenDeleted = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    IsFormContentsChanged = false;
                    if (ret.HasError)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(ret, "پیغام سیستم");
                    }
                    else if (!operationCancelledByUser)
                    {
                        IsFormContentsChanged = true;
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
            }
        }
        /// <summary>
        /// Only typing in the percent box is applied. The amount is then recalculated and written
        /// back to TXTDiscount. That box is not focused, so its TextChanged handler does not push
        /// the value into the order again.
        /// </summary>
        private void TXTDiscountPercent_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!TXTDiscountPercent.Focused) return;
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

        /// <summary>
        /// Enter moves to the next field, the same as Tab.
        /// </summary>
        private void TXTDiscountPercent_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                SendKeys.Send("{Tab}");
            }
        }

        private async Task TaxInformationAsync()
        {
            try
            {
                await new frmTaxOrderInformation(ContextGuid, _order, Access).ShowAsync(this);
                // Focus goes back to the grid once the tax dialog closes.
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

    }
}
