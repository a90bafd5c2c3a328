/*
 * Edits one depot-receipt line held in Current: its product, depot, quantity in one or two units,
 * and description. The constructor starts SetDataAsync on the thread pool, and that method starts
 * parallel loaders for depots, stock amount and units. Each background method awaits its data,
 * polls until the window handle exists, then applies UI changes through BeginInvoke, checking
 * disposal and cancellation again once on the UI thread. User edits are written straight into
 * Current through its async setters. Each edit then restarts a refresh guarded by one of three
 * CancellationTokenSource fields: the previous run is cancelled and a new source replaces it.
 * Dispose cancels all three so pending work stops before it touches controls.
 */
using AccountingDal.Settings;
using AccountingUi.Assistance;
using AccountingUi.Products.Variation;
using AccountingUi.User;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.DepotReceipt;
using EntityCache.Business.OrderDetailBusiness;
using EntityCache.Business.Stimulsoft;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.DatabaseType;
using PacketParser.Entities;
using UiGeneralUtility;
using UiGeneralUtility.Extensions;
using PacketParser.Settings;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.AccForms;
using AccountingUi.Products.Product;
using PacketParser.Packet;
using PacketParser.Settings.Accounting;
using UiGeneralUtility.Assistance;

namespace AccountingUi.DepotReceipt
{
    public partial class frmDepotReceiptDetail : CacheBaseForm
    {
        /// <summary>
        /// The line being edited, set once in the constructor and never replaced; handlers read it
        /// and push user input into it through its async setter methods.
        /// </summary>
        public DepotReceiptDetailBusiness Current { get; private set; }

        /// <summary>
        /// Lets Dispose run its body once, and is read by IsDisposed so background continuations
        /// can stop as soon as teardown starts.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Guards product-code lookups started from txtIdProduct_TextChanged; each keystroke
        /// cancels the old source and installs a new one.
        /// </summary>
        private CancellationTokenSource _prdCodeToken;
        /// <summary>
        /// Guards stock refreshes started by depot changes in cmbDepot_SelectedIndexChanged.
        /// </summary>
        private CancellationTokenSource _refreshAmountToken;
        /// <summary>
        /// Guards RefreshUnitAsync runs started by quantity edits and by unit changes the user
        /// makes in the combo.
        /// </summary>
        private CancellationTokenSource _refreshUnitToken;

        /// <summary>
        /// Combines the local flag with the base flag; every polling loop and BeginInvoke callback
        /// checks it before touching controls.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Cancels and disposes each token source, then disposes the components and the base form.
        /// A second call returns at the flag check, which matters because FormClosed calls this
        /// explicitly.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                // Cancel comes before Dispose because cancelling a disposed
                // CancellationTokenSource throws ObjectDisposedException; nulling afterwards turns
                // later ?.Cancel calls into no-ops.
                _prdCodeToken?.Cancel();
                _prdCodeToken?.Dispose();
                _prdCodeToken = null;
                _refreshAmountToken?.Cancel();
                _refreshAmountToken?.Dispose();
                _refreshAmountToken = null;
                _refreshUnitToken?.Cancel();
                _refreshUnitToken?.Dispose();
                _refreshUnitToken = null;

                // components owns the two BindingSources and the description box that the designer
                // registered with it.
                components?.Dispose(); 
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                // Teardown failures are logged and swallowed, so closing never throws to the
                // caller.
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// A null str throws ArgumentNullException before the try block, so that error reaches the
        /// caller. Any later failure is only logged, which can leave the form partly initialised.
        /// </summary>
        public frmDepotReceiptDetail(string contextGuid, DepotReceiptDetailBusiness str) : base(contextGuid)
        {
            if (str == null) throw new ArgumentNullException(nameof(str));
            try
            {
                InitializeComponent();
                Current = str;
                // The designer leaves ContextGuid null on the description box; it gets the form's
                // context here, after InitializeComponent has created it.
                txtDescription.ContextGuid = contextGuid;
                // Fire-and-forget with the default token, so only disposal stops this chain; the
                // constructor returns before any data arrives.
                Task.Run(()=>SetDataAsync());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #region SetDataAsync
        private async Task SetDataAsync(CancellationToken token = default)
        {
            try
            {
                // Settings are read before the loaders start and are used later for the picture
                // box visibility.
                AccGlobalSettings setting =
                    await LocalSettingBusiness.GetSettingAsync(contextGuid: ContextGuid);
                
                // The four loaders run concurrently and do not wait for each other, so the order
                // of their UI updates is not fixed. RefreshUnitAsync and LoadUnitsAsync each query
                // the multi-unit status on their own.
                Task.Run(() => LoadDepotAsync(token));
                Task.Run(() => RefreshAmountAsync(token));
                Task.Run(() => LoadUnitsAsync(token));
                Task.Run(() => RefreshUnitAsync(token));

                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false) await Task.Delay(100);
                // The polling loop exits either because the handle exists or because work must
                // stop; this check tells the two apart.
                if (IsDisposed || token.IsCancellationRequested) return;

                // Controls may be touched only on the UI thread. The check inside the callback
                // covers a close that happens between posting and running.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // An Edited line gets the edit caption; any other ChangeStatus gets the
                        // add caption.
                        Text = Current.ChangeStatus == EntityChangeSt.Edited ? "ویرایش کالا" : "افزودن کالا";
                        // This raises txtIdProduct_TextChanged, which starts a lookup only if the
                        // code box has focus at that moment.
                        txtIdProduct.Text = Current.ProductCode;
                        txtProductName.Text = Current.ProductName;
                        // Shows or hides the picture box according to the PicMojodi factor setting
                        // loaded above.
                        PIC.Visible = setting.Factors.PicMojodi;
                        txtDescription.Text = Current.Description;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Loads the current cashier, the cashier's default depot and all depots, then fills the
        /// depot combo on the UI thread and picks a selection. A missing cashier throws, is logged
        /// at the outer catch, and leaves the combo unfilled.
        /// </summary>
        private async Task LoadDepotAsync(CancellationToken token)
        {
            try
            {
                CashierBusiness? cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)
                                           ?? throw new NullReferenceException("cashier is null!!");
                // Awaited before the depot queries; its return value is not used here.
                await cashier.GetUserAsync(token);
                DepotBusiness? defaultCashierDepot = null;
                // Matches a DepotGuid that is both non-null and not Guid.Empty; otherwise there is
                // no cashier default.
                if (cashier.DepotGuid is { } and not Guid.Empty)
                {
                    defaultCashierDepot = await DepotBusiness.GetAsync(
                        contextGuid: ContextGuid,
                        guid: cashier.DepotGuid.Value);
                }

                IEnumerable<DepotBusiness> depots = await DepotBusiness.GetAllAsync(ContextGuid,
                    system: system);
                if (IsDisposed || token.IsCancellationRequested) return;

                while (IsDisposed == false && token.IsCancellationRequested == false && IsHandleCreated == false) await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // Selection priority is the line's DepotInfo, then the binding source's
                        // current item, then the cashier default. For example, a new line with no
                        // DepotInfo and an empty list falls back to the cashier's depot.
                        DepotBusiness? depotChosen = Current?.DepotInfo;
                        depotChosen ??= (DepotBusiness?)DepotBindingSource.Current;
                        depotChosen ??= defaultCashierDepot;
                        // Only depots whose Status is true are listed.
                        DepotBindingSource.DataSource = depots?.Where(p => p.Status).ToSortableBindingList();
                        if (depotChosen != null)
                        {
                            // Setting SelectedValue raises cmbDepot_SelectedIndexChanged; because
                            // the combo is not focused, that only restarts the stock refresh and
                            // does not write to Current.
                            cmbDepot.SelectedValue = depotChosen.Guid;
                        }

                        // The line points at an inactive depot. A placeholder row carrying the
                        // line's DepotGuid is prepended with Status true, so it survives the
                        // Status filter while the inactive original is filtered out.
                        if (Current?.DepotInfo != null && !Current.DepotInfo.Status)
                        {
                            DepotBindingSource.DataSource = null;
                            List<DepotBusiness> depList = new() { new DepotBusiness(ContextGuid) { Name = "<حذف شده>", Guid = Current.DepotGuid, Status = true } };
                            depList.AddRange(depots);
                            DepotBindingSource.DataSource = depList?.Where(p => p.Status);
                            if (depotChosen != null)
                            {
                                cmbDepot.SelectedValue = depotChosen.Guid;
                            }

                            // The final selection is the line's own DepotGuid, which matches the
                            // placeholder row.
                            cmbDepot.SelectedValue = Current.DepotGuid;
                            // The combo stays enabled only if it already was and the full depot
                            // list contains that Guid.
                            cmbDepot.Enabled = cmbDepot.Enabled && depots?.Any(p =>
                                p.Guid == Current.DepotGuid) == true;
                        }

                        // This block runs after the inactive-depot block and may replace its list
                        // again.
                        Guid depGuid = Guid.Empty;
                        if (Current != null) depGuid = Current.DepotGuid;
                        if (depGuid != Guid.Empty)
                        {
                            // Checks against the full depot list, active or not, so a known
                            // inactive depot still takes this branch.
                            if (depots?.Any(p => p.Guid == depGuid) == true)
                            {
                                cmbDepot.SelectedValue = depGuid;
                            }
                            else
                            {
                                // The line's depot is absent from the returned list. A placeholder
                                // row with Guid.Empty is prepended and selected, and the combo is
                                // locked.
                                DepotBindingSource.DataSource = null;
                                List<DepotBusiness> depList = new() { new DepotBusiness(ContextGuid) { Name = "<عدم دسترسی>", Guid = Guid.Empty, Status = true } };
                                depList.AddRange(depots);
                                DepotBindingSource.DataSource = depList?.Where(p => p.Status);
                                if (depotChosen != null)
                                {
                                    cmbDepot.SelectedValue = depotChosen.Guid;
                                }

                                cmbDepot.SelectedValue = Guid.Empty;
                                cmbDepot.Enabled = false;
                            }
                        }
                        else
                        {
                            // The line has no depot. A Guid.Empty placeholder is prepended and
                            // selected, replacing any selection made from depotChosen; the combo
                            // stays enabled so the user can choose a real depot.
                            DepotBindingSource.DataSource = null;
                            List<DepotBusiness> depList = new() { new DepotBusiness(ContextGuid) { Name = "<فاقدانبار پیشفرض>", Guid = Guid.Empty, Status = true } };
                            depList.AddRange(depots);
                            DepotBindingSource.DataSource = depList?.Where(p => p.Status);
                            if (depotChosen != null)
                            {
                                cmbDepot.SelectedValue = depotChosen.Guid;
                            }

                            cmbDepot.SelectedValue = Guid.Empty;
                        }

                        // A list with one row leaves nothing to choose, so the combo is disabled.
                        if (DepotBindingSource.Count == 1) cmbDepot.Enabled = false;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion

        #region RefreshAmountAsync
        /// <summary>
        /// Shows the stock of the line's product in the line's depot, read from the product-depot
        /// relation for ProductGuid and DepotGuid.
        /// </summary>
        private async Task RefreshAmountAsync(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested || Current == null) return;
                // The cashier's user supplies the access rights that decide below whether stock
                // may be shown.
                UserAccBusiness user = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync();
                // Awaited before the relation query; its result is not used here.
                await Current.GetPrdInfoAsync(system, token);
                PrdAnbarRelationBusiness prdRelation = await PrdAnbarRelationBusiness.GetAsync(ContextGuid,
                    system, Current.ProductGuid, Current.DepotGuid, token);

                while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated) await Task.Delay(300);
                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        // Users without Product_SeeMojoodi see a dash placeholder instead of the
                        // amount.
                        if (!user.UserAccess.Product.Product_SeeMojoodi)
                        {
                            if (IsDisposed || token.IsCancellationRequested) return;
                            lblAmount.Text = "---";
                            return;
                        }

                        if (IsDisposed || token.IsCancellationRequested) return;

                        // A null relation or a zero amount shows "0" in goldenrod. Reaching the
                        // next test means the amount is nonzero, so red marks negative stock (for
                        // example -3) and green marks positive stock (for example 12).
                        if ((prdRelation?.Amount ?? 0) == 0)
                        {
                            lblAmount.ForeColor = Color.Goldenrod;
                            lblAmount.Text = "0";
                            return;
                        }
                        else if ((prdRelation?.Amount ?? 0) <= 0)
                            lblAmount.ForeColor = Color.Red;
                        else
                            lblAmount.ForeColor = Color.Green;

                        // The amount is passed through NumberManager.AdadToHoroof and followed by
                        // the product's unit name.
                        lblAmount.Text = NumberManager.AdadToHoroof(prdRelation.Amount) + " " + Current?.ProductVahed;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion

        #region RefreshUnitAsync

        /// <summary>
        /// Reads the multi-unit flag and the conversion factor, then writes the quantities back
        /// into the boxes. A focused box is skipped so text the user is typing is not overwritten.
        /// </summary>
        private async Task RefreshUnitAsync(CancellationToken token)
        {
            try
            {
                bool isMultiUnit = await Current.GetIsMultiUnitAsync(token);
                decimal v2Zarib = await Current.GetV2ZaribAsync(token);

                while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated) await Task.Delay(300);
                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        cmbUnit.Visible = isMultiUnit;
                        if (isMultiUnit)
                        {
                            // For a multi-unit line with a second-unit quantity, the first box
                            // shows Quantity2String and the second box shows QuantityString in the
                            // base unit named by lblUnit2. This matches the handlers: txtQuantity
                            // feeds SetV2QtAsync and txtQuantity2 feeds SetQuantityStringAsync.
                            if (!string.IsNullOrEmpty(Current.Quantity2String))
                            {
                                if (!txtQuantity.Focused)
                                    txtQuantity.Text = Current.Quantity2String;
                                if (!txtQuantity2.Focused)
                                    txtQuantity2.Text = Current.QuantityString;
                            }
                            else
                            {
                                if (!txtQuantity.Focused)
                                    txtQuantity.Text = Current.QuantityString;
                            }

                            lblUnit2.Text = Current.ProductVahed;
                            // Builds the conversion caption from Unit2, the factor formatted by
                            // Utilities.ToString(v2Zarib, 3), and the base unit; the caption is
                            // set only when a V2Guid exists.
                            if (Current?.V2Guid is { } v2Guid and not Guid.Empty)
                                lblQt2.Text = "هر " + Current.Unit2 + " معادل " + PacketParser.Utilities.ToString(v2Zarib, 3) + " " + Current.ProductVahed;
                        }
                        else
                        {
                            if (!txtQuantity.Focused)
                                txtQuantity.Text = Current.QuantityString;
                            // In single-unit mode the second box is cleared whether or not it has
                            // focus.
                            txtQuantity2.Text = "";
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion

        #region LoadUnitsAsync
        /// <summary>
        /// Runs only for multi-unit products. It fills the unit combo from GetMultiUnitListAsync,
        /// then selects the line's saved second unit.
        /// </summary>
        private async Task LoadUnitsAsync(CancellationToken token = default)
        {
            try
            {
                bool isMultiUnit = await Current.GetIsMultiUnitAsync(token);
                // For a single-unit product the combo keeps whatever list it had; its visibility
                // is set by RefreshUnitAsync and AfterSelectAsync.
                if (IsDisposed || token.IsCancellationRequested || !isMultiUnit) return;
                List<OrderDetailBusiness.DisplayMultiVahed> list = await Current.GetMultiUnitListAsync(system, token);

                // Unlike the other loaders, this loop checks disposal and cancellation only after
                // each delay.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // Assigning DataSource moves the binding source's current item, which runs
                        // MultiUnitBindingSource_CurrentChanged. Because the combo is not focused,
                        // that handler updates visibility and V2Guid but leaves the quantities
                        // alone.
                        MultiUnitBindingSource.DataSource = list.ToSortableBindingList(token);
                        // Selecting the saved unit fires the CurrentChanged handler again, this
                        // time for that unit.
                        if (Current?.V2Guid is { } v2Guid and not Guid.Empty)
                            cmbUnit.SelectedValue = Current.V2Guid.Value;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion

        #region AfterSelectAsync
        /// <summary>
        /// Refreshes the form after the line's product changes. It loads the product info and
        /// default picture, starts the stock and unit loaders with the same token, then rewrites
        /// the product fields on the UI thread.
        /// </summary>
        private async Task AfterSelectAsync(CancellationToken token)
        {
            try
            {
                ProductCompactBusiness temp = await Current.GetPrdInfoAsync(system, token);
                Image prdImage = null;
                if (temp != null)
                {
                    prdImage = await FileInfoCreator.LoadProductDefaultPictureAsync(temp, token);
                }

                // These share this run's token, so cancelling the lookup that started this run
                // stops them too.
                Task.Run(() => RefreshAmountAsync(token));
                Task.Run(() => LoadUnitsAsync(token));

                bool isMultiUnit = await Current.GetIsMultiUnitAsync(token);
                decimal v2Zarib = await Current.GetV2ZaribAsync(token);

                if (token.IsCancellationRequested || IsDisposed) return;

                BeginInvoke((Action)(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed) return;
                    try
                    {
                        // The image is cleared first, so a product without info never keeps
                        // showing the previous picture.
                        PIC.Image = null;
                        txtQuantity.Text = Current.QuantityString;
                        txtServicePrdDescription.Text = Current.ProductDescription;
                        txtProductName.Text = Current.ProductName;

                        // An empty ProductGuid means no product was resolved: the unit combo is
                        // hidden and the other fields keep the values just written.
                        if (Current.ProductGuid != Guid.Empty)
                        {
                            if (IsDisposed || token.IsCancellationRequested) return;
                            if (temp != null)
                            {
                                PIC.Image = prdImage;

                                if (string.IsNullOrEmpty(Current?.ProductName) == false)
                                {
                                    // The code text is rewritten if the user is not typing in it,
                                    // or if the typed text after FixString differs from the
                                    // resolved ProductCode.
                                    if (!txtIdProduct.Focused || PacketParser.Text.FixString(txtIdProduct.Text) != Current.ProductCode)
                                        txtIdProduct.Text = Current.ProductCode;
                                }

                                cmbUnit.Visible = isMultiUnit;
                                if (isMultiUnit)
                                {
                                    // Unlike RefreshUnitAsync, these writes ignore focus.
                                    if (!string.IsNullOrEmpty(Current.Quantity2String))
                                    {
                                        txtQuantity.Text = Current.Quantity2String;
                                    }
                                    else
                                    {
                                        txtQuantity.Text = Current.QuantityString;
                                    }

                                    txtQuantity2.Text = Current.QuantityString;
                                    lblUnit2.Text = Current.ProductVahed;
                                    if (Current?.V2Guid is { } v2Guid and not Guid.Empty)
                                        lblQt2.Text = "هر " + Current.Unit2 + " معادل " + PacketParser.Utilities.ToString(v2Zarib, 3) + " " + Current.ProductVahed;
                                }
                                else
                                {
                                    txtQuantity.Text = Current.QuantityString;
                                    txtQuantity2.Text = "";
                                }
                            }
                        }
                        else
                        {
                            cmbUnit.Visible = false;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion

        #region control Events EnterLeave

        /// <summary>
        /// Shared Enter handler for the code box, both quantity boxes and the description box;
        /// senders that are not a TextBox are ignored.
        /// </summary>
        private void txtIdProduct_Enter(object sender, EventArgs e)
        {
            try
            {
                TextBox txt = sender as TextBox;
                if (txt == null) return;

                txt.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared Leave handler. It restores the white background and, for the two quantity boxes,
        /// turns '.' into '/', so "2.5" becomes "2/5".
        /// </summary>
        private void txtIdProduct_Leave(object sender, EventArgs e)
        {
            try
            {
                TextBox txt = sender as TextBox;
                if (txt == null) return;
                txt.BackColor = Color.White;

                // The sender is identified by comparing control names.
                if (txt.Name == txtQuantity.Name && !string.IsNullOrEmpty(txtQuantity.Text))
                {
                    txtQuantity.Text = txtQuantity.Text.Replace(".", "/");
                }
                else if (txt.Name == txtQuantity2.Name && !string.IsNullOrEmpty(txtQuantity2.Text))
                {
                    txtQuantity2.Text = txtQuantity2.Text.Replace(".", "/");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Shared KeyDown handler. In the quantity box, Return with text tabs out, and a second
        /// decimal key is suppressed once the text already holds a separator.
        /// </summary>
        private void txtIdProduct_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (txtQuantity.Focused)
                {
                    if (e.KeyCode == Keys.Home ||
                        e.KeyCode == Keys.End ||
                        e.KeyCode == Keys.ShiftKey ||
                        e.KeyCode == Keys.RShiftKey ||
                        e.KeyCode == Keys.LShiftKey)
                    {
                        e.Handled = false;
                    }

                    if (e.KeyCode == Keys.Return && !string.IsNullOrEmpty(txtQuantity.Text))
                    {
                        SendKeys.Send("{Tab}");
                        return;
                    }

                    // '.' is normalised to '/' first, so either character counts as an existing
                    // fraction. With "2/5" typed, a period key is swallowed.
                    if (txtQuantity.Text.Replace(".", "/").Contains("/"))
                    {
                        if (e.KeyCode == Keys.OemPeriod || e.KeyCode == Keys.Decimal)
                        {
                            e.SuppressKeyPress = true;
                        }
                    }
                }

                // Every other case tabs on Return, including an empty quantity box; in the code
                // box, the KeyPress handler also reacts to the same key.
                if (e.KeyCode == Keys.Return)
                    SendKeys.Send("{Tab}");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposes as soon as the form closes, so the token sources are cancelled at once; the
        /// flag makes any later Dispose call do nothing.
        /// </summary>
        private void frmDepotReceiptDetail_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        #endregion

        #region Key_Ctl_Event
        /// <summary>
        /// KeyPreview is on, so the form sees keys first: Escape runs the cancel button and F5 runs
        /// the OK button, matching their captions.
        /// </summary>
        private void frmDepotReceiptDetail_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                    case Keys.F5:
                        btnOk.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region btn Event
        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Values already written into Current are not reverted here.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void txtIdProduct_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The text is normalised before the focus check. Only a focused box starts a
                // lookup, so text set from code does not start one.
                string txtCodeText = PacketParser.Text.FixString(txtIdProduct.Text);
                if (!txtIdProduct.Focused) return;

                _prdCodeToken?.Cancel();
                // Cancels the pending lookup and gives the new one a 60-second timeout, after
                // which its token cancels by itself.
                _prdCodeToken = new CancellationTokenSource(60000);
                CancellationToken token = _prdCodeToken.Token;

                Task.Run(() => SetProductAsync(txtCodeText, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnSearchTafsil_OnClick(object sender, EventArgs e)
        {
            await SelectProductOrServiceAsync();
        }

        /// <summary>
        /// Copies the description into Current and validates. Errors are shown and keep the form
        /// open, warnings ask the user, and a clean result closes with OK.
        /// </summary>
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo res = new();
            bool validationFailed = false;
            try
            {
                try
                {
                    Current.Description = txtDescription.Text;
                    res.AddReturnedValue(await Current.CheckValidationAsync(system));
                }
                catch (Exception ex)
                {
                    // A thrown validation leaves res empty, so this flag is what keeps the form
                    // open after the error is logged.
                    validationFailed = true;
                    Log.Error(ex, "");
                }
            }
            finally
            {
                // This runs even after a caught exception; with no errors or warnings and the flag
                // set, nothing happens and editing continues.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else if (res.HasWarning)
                {
                    FrmShowErrorMessage frm = new(ContextGuid, res, "هشدار", MessageBoxButtons.OKCancel);
                    FormCustom.Utilities.CheckVisibility((Form)this);
                    frm.Show(this);
                    var r = await frm.DialogResultTask.Task;
                    // Only an Ignore result from the warning dialog accepts the line; any other
                    // result returns to editing.
                    if (r == DialogResult.Ignore)
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }
                else if (!validationFailed)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        #endregion

        #region Text Event
        private async void txtIdProduct_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Read without awaiting, so e.Handled below is set before the key is processed.
                AccGlobalSettings setting = LocalSettingBusiness.GetSetting(ContextGuid);
                if (IsDisposed) return;

                // When the PRDCode setting is on, each typed character goes through Negasht and
                // FixString. If the result differs from the key, both case-insensitively and after
                // FixString, the key is swallowed and the result is sent instead.
                if (txtIdProduct.Focused && setting.Products.PRDCode && e.KeyChar != '\r')
                {
                    string pcode = PacketParser.Text.FixString(PacketParser.Text.Negasht(e.KeyChar));
                    if (string.IsNullOrEmpty(pcode)) return;
                    if (pcode.Trim() != "" && pcode.ToUpper() != e.KeyChar.ToString().ToUpper() &&
                        pcode.Trim() != PacketParser.Text.FixString(e.KeyChar.ToString()).Trim())
                    {
                        e.Handled = true;
                        SendKeys.Send(pcode);
                    }
                }

                // On Enter, the code is resolved only if there is no product yet or the typed code
                // differs from the current one. SetProductCodeAsync is tried first, then a barcode
                // lookup, and the selection dialog opens only when the barcode lookup also finds
                // nothing.
                if (e.KeyChar == '\r' || e.KeyChar == '\n')
                {
                    e.Handled = true;
                    if (Current.ProductGuid == Guid.Empty ||
                        PacketParser.Text.FixString(txtIdProduct.Text) != Current.ProductCode)
                    {
                        await Current.SetProductCodeAsync(txtIdProduct.Text, system);

                        if (Current.ProductGuid == Guid.Empty ||
                            PacketParser.Text.FixString(txtIdProduct.Text) != Current.ProductCode)
                        {
                            BarcodeBusiness? barcode =
                                await BarcodeBusiness.GetAsync(ContextGuid, PacketParser.Text.FixString(txtIdProduct.Text));

                            // A matched barcode's PrdGuid is only tested for emptiness here.
                            Guid temp = barcode?.PrdGuid ?? Guid.Empty;

                            if (IsDisposed) return;

                            if (temp == Guid.Empty)
                            {
                                await SelectProductOrServiceAsync();
                            }
                        }
                    }

                    // Moves focus to the quantity box when it can take it; otherwise Tab moves on.
                    if (txtQuantity.Enabled && txtQuantity.Visible)
                        txtQuantity.Focus();
                    else
                        SendKeys.Send("{Tab}");
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Ignores text set from code and text ending in a separator, so "2/" waits for more
        /// digits. A multi-unit line stores the number as the second-unit quantity; otherwise the
        /// text becomes the base quantity.
        /// </summary>
        private async void txtQuantity_TextChanged(object sender, EventArgs e)
        {
            try
            {

                if (!txtQuantity.Focused) return;
                if (txtQuantity.Text.EndsWith("/") || txtQuantity.Text.EndsWith("."))
                    return;

                if (await Current.GetIsMultiUnitAsync())
                {
                    await Current.SetV2QtAsync(PacketParser.Utilities.ParseToDecimal(txtQuantity.Text));
                }
                else
                {
                    await Current.SetQuantityStringAsync(system, txtQuantity.Text);
                }

                // The restarted refresh skips this box because it is focused, so the user's typing
                // survives.
                _refreshUnitToken?.Cancel();
                _refreshUnitToken = new CancellationTokenSource(60000);
                CancellationToken token = _refreshUnitToken.Token;
                Task.Run(() => RefreshUnitAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The second box always holds the quantity in the base unit, stored as a string.
        /// </summary>
        private async void txtQuantity2_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (!txtQuantity2.Focused) return;
                if (txtQuantity2.Text.EndsWith("/") || txtQuantity2.Text.EndsWith("."))
                    return;

                await Current.SetQuantityStringAsync(system, txtQuantity2.Text);

                _refreshUnitToken?.Cancel();
                _refreshUnitToken = new CancellationTokenSource(60000);
                CancellationToken token = _refreshUnitToken.Token;
                Task.Run(() => RefreshUnitAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        /// <summary>
        /// When the selected unit is the base unit, the second-unit controls are hidden, and a user
        /// change moves the typed number into the base quantity and clears V2. Any other unit shows
        /// those controls and stores its Guid as V2Guid. If the user picked it, the typed number,
        /// for example 3, becomes the V2 quantity.
        /// </summary>
        private async void MultiUnitBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Read before the multi-unit check, so this cast runs on every current-item
                // change.
                DisplayMultiVahed currentVahed = (DisplayMultiVahed)MultiUnitBindingSource.Current;
                if (!await Current.GetIsMultiUnitAsync()) return;
                if (Current.ProductVahed == currentVahed.Name)
                {
                    lblQt2.Visible = false;
                    lblEqual.Visible = false;
                    lblUnit2.Visible = false;
                    txtQuantity2.Visible = false;
                    if (cmbUnit.Focused)
                    {
                        await Current.SetQuantityAsync(system, PacketParser.Utilities.ParseToDecimal(txtQuantity.Text));
                        await Current.SetV2QtAsync(null);
                        await Current.SetV2GuidAsync(system, null);

                        _refreshUnitToken?.Cancel();
                        _refreshUnitToken = new CancellationTokenSource(60000);
                        CancellationToken token = _refreshUnitToken.Token;
                        Task.Run(() => RefreshUnitAsync(token));
                    }
                }
                else
                {
                    lblQt2.Visible = true;
                    lblEqual.Visible = true;
                    lblUnit2.Visible = true;
                    txtQuantity2.Visible = true;
                    // Runs whether or not the combo is focused, so programmatic selections in
                    // LoadUnitsAsync also update V2Guid; the cast follows the combo's ValueMember,
                    // "Guid".
                    await Current.SetV2GuidAsync(system, (Guid?)cmbUnit.SelectedValue);
                    if (cmbUnit.Focused)
                    {
                        await Current.SetV2QtAsync(PacketParser.Utilities.ParseToDecimal(txtQuantity.Text));

                        _refreshUnitToken?.Cancel();
                        _refreshUnitToken = new CancellationTokenSource(60000);
                        CancellationToken token = _refreshUnitToken.Token;
                        Task.Run(() => RefreshUnitAsync(token));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A null SelectedValue, as happens while the list is being replaced, is ignored. Only a
        /// user change writes DepotGuid to Current, but every selection restarts the stock refresh.
        /// </summary>
        private async void cmbDepot_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbDepot.SelectedValue == null) return;
                if (cmbDepot.Focused)
                {
                    // Picking a placeholder row writes Guid.Empty as the depot.
                    await Current.SetDepotGuidAsync((Guid)cmbDepot.SelectedValue);
                }

                _refreshAmountToken?.Cancel();
                _refreshAmountToken = new CancellationTokenSource(60000);
                CancellationToken token = _refreshAmountToken.Token;
                Task.Run(() => RefreshAmountAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
