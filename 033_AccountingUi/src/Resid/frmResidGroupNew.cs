/*
 * Edits a group of ResidBusiness items that share one ID2 number: header controls (number, DateM,
 * due date with hour and minute, customer, Bayaneh, Albaghi) sit above a grid bound to the
 * in-memory list _list. Loading runs on a thread-pool task that waits for the window handle and
 * then uses BeginInvoke on the UI thread. An empty list gets defaults (next free number, today,
 * current time); otherwise the header is copied from the first item. The add, edit, delete, cancel
 * and number-change handlers change _list and persist items through SaveAsync, collecting results
 * in a ReturnedSaveFuncInfo that is shown only on error; most of them then start a fresh
 * LoadDataAsync with a 60-second token. Leaving a header field writes that field to every item and
 * saves each one at once.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Customers.Customers;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using System.Linq;
using AccountingDal.Settings.ApllicationSettings;
using FormCustom.UC;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Resid
{
    public partial class frmResidGroupNew : CacheBaseForm
    {
        /// <summary>
        /// Working set of items shown in the grid. An empty list means a new group; a non-empty one
        /// makes LoadDataAsync read the header from item 0. Handlers mutate or replace it, and each
        /// reload rebinds it.
        /// </summary>
        List<ResidBusiness> _list;

        /// <summary>
        /// Set only by SetCustomerGuidAsync; SaveHeader copies it into each item's TafsilGuid.
        /// </summary>
        Guid _custGuid;
        /// <summary>
        /// LoadDataAsync sets this to false when it finds _list empty and to true when it finds
        /// items. NUDID2_ValueChanged offers merge or load of another number only while it is
        /// false.
        /// </summary>
        private bool isModified;
        /// <summary>
        /// Lets Dispose run once even though FormClosed calls Dispose(true) itself. It is also OR'd
        /// into IsDisposed so the background polling loops stop.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Casts the NUDID2 value to long. The designer sets the minimum to 1, and assigning a
        /// value outside the control's range makes NumericUpDown throw ArgumentOutOfRangeException.
        /// </summary>
        public long Id2
        {
            get { return (long) NUDID2.Value; }
            set { NUDID2.Value = value; }
        }

        public DateTime DateM
        {
            get { return TXTDateM.MiladiDate; }
            set { TXTDateM.MiladiDate = value; }
        }

        /// <summary>
        /// Due date and time built from three controls rather than stored in one.
        /// </summary>
        public DateTime DateMoed
        {
            get
            {
                // Takes the date part from TXTDateMoed, the hour from N_H (0..23) and the minute
                // from N_M (0..59), with seconds at zero. Example: 2022-11-26 with N_H 14 and N_M
                // 5 gives 2022-11-26 14:05:00.
                return new DateTime(TXTDateMoed.MiladiDate.Year, TXTDateMoed.MiladiDate.Month,
                    TXTDateMoed.MiladiDate.Day, (int) N_H.Value, (int) N_M.Value, 0);
            }
            // Sets only the date control. N_H and N_M keep their values, which is why
            // LoadDataAsync sets them separately.
            set { TXTDateMoed.MiladiDate = value; }
        }

        public Guid CustomerGuid
        {
            // There is no setter; the customer changes through SetCustomerGuidAsync so that the
            // code and name boxes stay in step.
            get { return _custGuid; }
        }

        public decimal Bayaneh
        {
            get { return TXTBayane.Value; }
            set { TXTBayane.Value = value; }
        }

        /// <summary>
        /// Absolute difference, so the sign is dropped. With a Sum of 1,000,000, a Bayaneh of
        /// 300,000 gives 700,000, and a Bayaneh of 1,200,000 gives 200,000.
        /// </summary>
        public decimal Albaghi => Math.Abs(Sum - Bayaneh);

        /// <summary>
        /// Recomputed from _list on every read; nothing is cached.
        /// </summary>
        public decimal Sum
        {
            get
            {
                decimal d = 0;
                try
                {
                    // A null or empty list gives 0.
                    if (_list == null || _list.Count == 0)
                    {
                        return d;
                    }

                    foreach (ResidBusiness q in _list)
                    {
                        // Example: items of 2×50,000 and 1×30,000 add up to 130,000.
                        d += q.Qt * q.Price;
                    }

                    return d;
                }
                catch (Exception ex)
                {
                    // If an exception is thrown (such as a decimal overflow), it is logged and the
                    // total gathered so far is returned.
                    Log.Error(ex, "");
                }
                return d;
            }
        }

        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// True once either the base form is disposed or this class's Dispose has run. The polling
        /// loops and BeginInvoke callbacks check it before touching controls.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// Updated by residBusinessBindingSource_CurrentChanged whenever the grid's current row
        /// changes.
        /// </summary>
        public ResidBusiness SelectedItem { get; private set; }

        async Task SetCustomerGuidAsync(Guid value)
        {
            try
            {
                // Stored before the lookup, so _custGuid changes even when the lookup fails or
                // finds nothing.
                _custGuid = value;
                CusCompactBusiness cus = await CusCompactBusiness.GetAsync(ContextGuid, system, value);
                // With no customer found, the code box gets "" and the name box gets null.
                // Exceptions are logged and not rethrown.
                TXTPersonCode.Text = cus?.Code.ToString() ?? "";
                TXTPersonName.Text = cus?.FullName;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Callers start this with Task.Run, so it begins off the UI thread. All control work is
        /// queued through BeginInvoke once the handle exists.
        /// </summary>
        async Task LoadDataAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
#pragma warning disable CS4014
                Task.Run(() => LoadSanadStatusReportAsync(token));
#pragma warning restore CS4014

                //منتظر می مانیم تا هندل فرم ساخته شود
                while (!IsHandleCreated)
                {
                    // Polls every 100 ms because BeginInvoke needs a window handle. The loop gives
                    // up if the form is disposed or the caller's 60-second token expires.
                    await Task.Delay(100);

                    if ((IsDisposed || token.IsCancellationRequested))
                    {
                        return;
                    }
                }

                // The async lambda runs on the UI thread, and this method does not wait for it to
                // finish. Exceptions inside it are caught by its own try block.
                BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        // Checked again because the form may have closed between queuing and
                        // running.
                        if ((IsDisposed || token.IsCancellationRequested))
                        {
                            return;
                        }

                        DGrid.Rows.Clear();


                        // New-group path: binds the empty list, fetches the next free number and
                        // resets the dates to today and the time to now.
                        if (_list == null || _list.Any() == false)
                        {
                            residBusinessBindingSource.DataSource = _list.ToSortableBindingList();
                            // Setting NUDID2 raises ValueChanged, but that handler acts only while
                            // NUDID2 has focus, so this programmatic set saves nothing.
                            NUDID2.Value = await ResidBusiness.NextId2Async(ContextGuid);
                            TXTDateM.MiladiDate = DateTime.Now.Date;
                            TXTDateMoed.MiladiDate = DateTime.Now.Date;

                            N_H.Value = DateTime.Now.Hour;
                            N_M.Value = DateTime.Now.Minute;

                            // False here so that picking an existing number later can offer merge
                            // or load.
                            isModified = false;
                            return;
                        }

                        // Existing-group path. The Leave handlers and SaveHeader write the same
                        // header values to every item, so item 0 stands for the whole group.
                        isModified = true;
                        NUDID2.Value = _list[0].ID2;
                        TXTDateM.MiladiDate = _list[0].DateM;
                        TXTBayane.Text = _list[0].Beyane.ToString();
                        TXTAlbaghi.Text = _list[0].Mandeh.ToString();
                        // A null TafsilGuid maps to Guid.Empty. The customer lookup is awaited on
                        // the UI thread.
                        await SetCustomerGuidAsync(_list[0].TafsilGuid ?? Guid.Empty);

                        TXTDateMoed.MiladiDate = _list[0].Date1;
                        // Hour and minute are read from Date1 because the DateMoed setter leaves
                        // N_H and N_M untouched.
                        N_H.Value = _list[0].Date1.Hour;
                        N_M.Value = _list[0].Date1.Minute;

                        // Rebinding raises CurrentChanged, which refreshes SelectedItem and
                        // cmbState.
                        residBusinessBindingSource.DataSource = _list.ToSortableBindingList();
                        TXTDateTahvil.Text = "";
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Copies the header controls onto the given item and returns the same instance; it does
        /// not save. Exceptions are logged and rethrown so the caller records the failure.
        /// </summary>
        ResidBusiness SaveHeader(ResidBusiness item)
        {
            try
            {
                item.ID2 = (int) NUDID2.Value;
                item.DateM = TXTDateM.MiladiDate;
                item.Beyane = Bayaneh;
                // Mandeh is recomputed from Sum and Bayaneh here, so this value overrides whatever
                // TXTAlbaghi_Leave stored earlier.
                item.Mandeh = Albaghi;
                ((PacketParser.Entities.Interfaces.Accounting.IResid)item).TafsilGuid = _custGuid;

                // A cashier is filled in only when the item has none, so an existing cashier is
                // kept on edit.
                if (item.CashierGuid == null || item.CashierGuid == Guid.Empty)
                {
                    item.CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                }

                return item;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed calls Dispose(true), and the framework may call Dispose again; the
                // flag makes the later calls return at once.
                if ((_isDisposed))
                {
                    return;
                }

                _isDisposed = true;
                // Disposes the container that owns both binding sources before the base form is
                // disposed.
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Written on the thread-pool task and read inside the BeginInvoke callback.
        /// </summary>
        private IEnumerable<SanadStatusReportBusiness> _sanadList;
        async Task LoadSanadStatusReportAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                // Fetched before waiting for the handle, so the query overlaps with form creation.
                _sanadList =
                    await SanadStatusReportBusiness.GetAllAsync(ContextGuid,
                        Document.RenterSandPass, true);

                //منتظر می مانیم تا هندل فرم ساخته شود
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                if ((IsDisposed || token.IsCancellationRequested))
                {
                    return;
                }

                // The first test covers null and empty lists; the second covers a single entry.
                // Example: with 1 status the combo is hidden; with 3 it is shown and bound.
                if (_sanadList?.Any() != true || _sanadList?.Count() <= 1)
                {
                    BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            cmbState.Visible = false;
                        }
                        catch (Exception exception)
                        {
                            Log.Error(exception, "");
                        }
                    }));
                    return;
                }

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if ((IsDisposed || token.IsCancellationRequested))
                        {
                            return;
                        }

                        cmbState.Visible = true;
                        // Binding uses the designer's DisplayMember "name" and ValueMember "Id".
                        SanadStatusReportBindingSource.DataSource = _sanadList;
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public frmResidGroupNew(string contextGuid, IMenuAccess menu):base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
                // Starts with an empty list, so the first load takes the new-group path.
                _list = new List<ResidBusiness>();

                DGrid.Initialize(APPSettings.Font, true, true);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public frmResidGroupNew(string contextGuid, List<ResidBusiness> list, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
                // Stores the caller's list reference. Items edited and saved here are the caller's
                // objects.
                _list = list;

                DGrid.Initialize(APPSettings.Font, true, true);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// KeyPreview is set in the designer, so this handler sees keys before the focused control
        /// does.
        /// </summary>
        private void frmResidGroupNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                        // Enter moves focus on, except in the customer code box with no customer
                        // chosen. There TXTPersonCode_KeyDown opens the search instead.
                        if (!(TXTPersonCode.Focused && TXTPersonName.Text == ""))
                        {
                            SendKeys.Send("{Tab}");
                        }
                        break;
                    case Keys.Escape:
                        DialogResult = DialogResult.OK;
                        Close();
                        break;
                    case Keys.Insert:

                        // In the customer code box, Insert opens the new-customer dialog through
                        // TXTPersonCode_KeyDown rather than adding an item.
                        if (!TXTPersonCode.Focused)
                        {
                            btnSabt.PerformClick();
                        }

                        break;
                    case Keys.F7:

                        btnEdit.PerformClick();
                        break;
                    // Delete removes an item only while the grid has focus, so the key still edits
                    // text in other boxes.
                    case Keys.Delete when DGrid.Focused:

                        btnDelete.PerformClick();

                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// After a customer is picked, sets it on the header, reassigns TafsilGuid on every
        /// existing item and saves each one. Errors from all the saves are shown together at the
        /// end, and no reload follows.
        /// </summary>
        private async void btnSearchCustomer_OnClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                FrmCustomerMainNew frm = new FrmCustomerMainNew(ContextGuid, Access, true);
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    await SetCustomerGuidAsync(frm.SelectedGuid);
                    TXTPersonCode.Focus();

                    foreach (ResidBusiness q in _list)
                    {
                        await q.SetTafsilGuidAsync(frm.SelectedGuid, system);
                        res.AddReturnedValue(await q.SaveAsync());
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
            }
        }

        private async void TXTPersonCode_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Enter)
                {
                    // Enter opens the search only when no customer name is shown yet.
                    if (TXTPersonName.Text == "")
                    {
                        btnSearchCustomer.PerformClick();
                    }
                }
                else
                {
                    if (e.KeyCode == Keys.Insert)
                    {
                        // Insert creates a new customer and selects it for the header, without
                        // touching existing items.
                        frmCustomerNewMaster frm = new frmCustomerNewMaster(ContextGuid, new CusBusiness(ContextGuid));
                        this.CheckVisibility();
                        if (frm.ShowDialog(this) == DialogResult.OK)
                        {
                            await SetCustomerGuidAsync(frm.Str.Guid);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Adds one item through frmResidNew, prefilled with the current number, DateM and due
        /// date/time. On OK the header is applied, the item is saved and appended to _list, and the
        /// grid is reloaded.
        /// </summary>
        private async void btnSabt_OnClick(object sender, EventArgs e)
        {
            bool cancceldByUser = false;

            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Moving focus to the grid raises Leave on the header control that had focus,
                // which starts its save to every item.
                DGrid.Focus();

                frmResidNew frm = new frmResidNew(ContextGuid,
                    new ResidBusiness(ContextGuid)
                    {
                        Date1 = DateMoed,
                        ID2 = Id2,
                        DateM = DateM
                    },
                    Access, false)
                {
                    Id2 = Id2,
                    DateM = DateM
                };

                await frm.SetCustomerGuidAsync(CustomerGuid);

                this.CheckVisibility();
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    // The flag makes the finally block skip the reload when the dialog is
                    // cancelled.
                    cancceldByUser = true;
                    return;
                }

                // CLSRes is the item as edited in the dialog; SaveHeader overwrites its header
                // fields with this form's values.
                ResidBusiness temp = SaveHeader(frm.CLSRes);
                res.AddReturnedValue(await temp.SaveAsync());
                // The item is appended even when SaveAsync reported an error. That error is shown
                // instead of reloading.
                _list.Add(temp);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
                else if (!cancceldByUser)
                {
                    CancellationToken token = new CancellationTokenSource(60000).Token;
#pragma warning disable CS4014
                    Task.Run(() => LoadDataAsync(token));
#pragma warning restore CS4014
                }
            }
        }

        /// <summary>
        /// Deletes the grid's current item after a Yes/No confirmation. It is removed from _list
        /// first and then from storage by Guid.
        /// </summary>
        private async void btnDelete_OnClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                DGrid.Focus();
                if (DGrid.RowCount == 0 || DGrid.CurrentRow == null)
                {
                    return;
                }

                if (MessageBox.Show("در صورت حذف رسید داده ها قابل بازگشت نمیباشند.\r\nمایل به حذف رسید هستید؟",
                        "پیغام سیستم",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.RightAlign) == DialogResult.No)
                {
                    return;
                }


                // Reads the hidden DG_Guid column, which is bound to the item's Guid property.
                var tamaminomde = (Guid) DGrid[DG_Guid.Index, DGrid.CurrentRow.Index].Value;

                var item = _list.FirstOrDefault(q => q.Guid == tamaminomde);

                if (item == null)
                {
                    // With no matching list item the handler returns without deleting, and the
                    // finally block still reloads because no error was recorded.
                    return;
                }

                _list.RemoveAt(_list.IndexOf(item));

                res.AddReturnedValue(await ResidBusiness.RemoveAsync(ContextGuid, tamaminomde));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
                else
                {
                    CancellationToken token = new CancellationTokenSource(60000).Token;
#pragma warning disable CS4014
                    Task.Run(() => LoadDataAsync(token));
#pragma warning restore CS4014
                }
            }
        }

        /// <summary>
        /// Edits the current row in frmResidNew using a fresh copy loaded from storage. On OK the
        /// header is reapplied to the persisted items and they are saved.
        /// </summary>
        private async void btnEdit_OnClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                DGrid.Focus();
                if (DGrid.RowCount == 0 || DGrid.CurrentRow == null)
                {
                    return;
                }

                Guid guid = (Guid) DGrid[DG_Guid.Index, DGrid.CurrentRow.Index].Value;
                var old = await ResidBusiness.GetAsync(ContextGuid, guid);
                frmResidNew frm = new frmResidNew(ContextGuid, old, Access, false);
                {
                    frm.Id2 = Id2;
                    frm.DateM = DateM;
                }

                await frm.SetCustomerGuidAsync(CustomerGuid);

                // The dialog's object replaces the list entry before the dialog is shown, so the
                // edited item moves to the end of _list.
                var item = _list.FirstOrDefault(q => q.Guid == guid);
                if (item != null)
                {
                    _list.RemoveAt(_list.IndexOf(item));
                    _list.Add(frm.CLSRes);
                }

                this.CheckVisibility();
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                var newList = new List<ResidBusiness>();
                foreach (ResidBusiness q in _list)
                {
                    // Items with an empty Guid are kept as they are and not saved; only persisted
                    // items get the header and a save.
                    if (q.Guid == Guid.Empty)
                    {
                        newList.Add(q);
                        continue;
                    }

                    ResidBusiness temp = SaveHeader(q);
                    res.AddReturnedValue(await temp.SaveAsync());
                    newList.Add(temp);
                }

                // The rebuilt list replaces _list in the same order, holding the instances
                // SaveHeader returned.
                _list = newList;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
                else
                {
                    CancellationToken token = new CancellationTokenSource(60000).Token;
#pragma warning disable CS4014
                    Task.Run(() => LoadDataAsync(token));
#pragma warning restore CS4014
                }
            }
        }

        /// <summary>
        /// Cancels the whole group: after confirmation, sets every item's State to Canceled, saves
        /// each, and closes with OK unless a save failed.
        /// </summary>
        private async void btnEbtal_OnClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            bool confirmed = true;
            try
            {
                DGrid.Focus();
                if (_list == null || _list.Count == 0)
                {
                    // With nothing to cancel, the form simply closes with OK.
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }

                if (MessageBox.Show("در صورت ابطال رسید داده ها قابل بازگشت نمیباشند.\r\nمایل به ابطال رسید هستید؟",
                        "پیغام سیستم",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) == DialogResult.No)
                {
                    // When declined, confirmed is false so the finally block leaves the form open.
                    confirmed = false;
                    return;
                }

                foreach (ResidBusiness q in _list)
                {
                    q.State = ResidState.Canceled;
                    res.AddReturnedValue(await q.SaveAsync());
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
                else if (confirmed)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Handles a user change of the number; each up/down step with focus runs it again.
        /// Programmatic sets are ignored because of the focus test.
        /// </summary>
        private async void NUDID2_ValueChanged(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (NUDID2.Focused)
                {
                    List<ResidBusiness> list =
                        await ResidBusiness.GetResidsById2Async(ContextGuid, (long) NUDID2.Value);
                    // Merge or load is offered only when items already use the new number and the
                    // last load found _list empty.
                    if (list != null && list.Count > 0 && isModified == false)
                    {
                        if (MessageBox.Show("مایل به تجمیع رسید جاری با رسید شماره " + NUDID2.Value.ToString() + " هستید؟",
                                "پیغام سیستم",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) ==
                            DialogResult.Yes)
                        {
                            foreach (ResidBusiness item in list)
                            {
                                // Duplicates are skipped by Guid, so items already in _list are
                                // not added twice.
                                if (!_list.Select(q => q.Guid).Contains(item.Guid))
                                {
                                    _list.Add(item);
                                }
                            }

                            // Example: this form holds 2 items and number 57 has 3 others;
                            // answering Yes gives 5 items, all saved with ID2 57.
                            foreach (ResidBusiness q in _list)
                            {
                                q.ID2 = (long) NUDID2.Value;
                                res.AddReturnedValue(await q.SaveAsync());

                            }
                        }
                        else if (MessageBox.Show(
                                     "مایل به بارگذاری اطلاعات مربوط به رسید شماره " + NUDID2.Value.ToString() +
                                     " هستید؟",
                                     "پیغام سیستم",
                                     MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) ==
                                 DialogResult.Yes)
                        {
                            List<ResidBusiness> listtemp =
                                await ResidBusiness.GetResidsById2Async(ContextGuid,
                                    (long) NUDID2.Value);

                            // Load replaces the working list with the stored items for that number
                            // and saves nothing.
                            _list = listtemp;
                        }
                    }
                    else
                    {
                        // Otherwise every current item is renumbered and saved.
                        foreach (var q in _list)
                        {
                            q.ID2 = (long) NUDID2.Value;
                            res.AddReturnedValue(await q.SaveAsync());
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
                else
                {
                    CancellationToken token = new CancellationTokenSource(60000).Token;
#pragma warning disable CS4014
                    Task.Run(() => LoadDataAsync(token));
#pragma warning restore CS4014
                }
            }
        }

        /// <summary>
        /// Starts loading on the thread pool with a 60-second token; the handler returns at once.
        /// </summary>
        private void frmResidGroupNew_Load(object sender, EventArgs e)
        {
            CancellationToken token = new CancellationTokenSource(60000).Token;
#pragma warning disable CS4014
            Task.Run(() => LoadDataAsync(token));
#pragma warning restore CS4014
        }

        private async void TXTDateM_Leave(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Writes the issue date to every item and saves each; results are gathered so that
                // any errors are shown once.
                foreach (var q in _list)
                {
                    q.DateM = TXTDateM.MiladiDate;
                    res.AddReturnedValue(await q.SaveAsync());
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
            }
        }

        private async void TXTBayane_Leave(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var q in _list)
                {
                    // An empty box counts as 0.
                    q.Beyane = TXTBayane.Text == "" ? 0 : TXTBayane.Value;
                    res.AddReturnedValue(await q.SaveAsync());
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
            }
        }

        private async void TXTAlbaghi_Leave(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var q in _list)
                {
                    // An empty box counts as 0. SaveHeader later overwrites Mandeh with the
                    // computed Albaghi when it runs on an item.
                    q.Mandeh = TXTAlbaghi.Text == "" ? 0 : TXTAlbaghi.Value;
                    res.AddReturnedValue(await q.SaveAsync());
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
            }
        }

        private async void btnPrint_OnClick(object sender, EventArgs e)
        {
            // Prints by the number currently in NUDID2, which is the ID2 every item in the group
            // is saved under.
            await clsResid.PrintResidAsync(ContextGuid, (long)NUDID2.Value, this);
        }

        private void frmResidGroupNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            DialogResult = DialogResult.OK;
            // Disposes straight after closing; the _isDisposed flag turns any later Dispose call
            // into a no-op.
            Dispose(true);
        }

        /// <summary>
        /// Creates a new customer and selects it for the header. Unlike the search button, it does
        /// not update existing items.
        /// </summary>
        private async void picAdd_Click(object sender, EventArgs e)
        {
            try
            {
                TXTPersonCode.Focus();
                frmCustomerNewMaster frm = new frmCustomerNewMaster(ContextGuid, new CusBusiness(ContextGuid));
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    await SetCustomerGuidAsync(frm.Str.Guid);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void TXTDateMoed_Leave(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var q in _list)
                {
                    // Rebuilds Date1 from the date box plus N_H and N_M. Example: 2022-11-26 with
                    // 9 and 30 gives 09:30:00 that day.
                    q.Date1 = new DateTime(TXTDateMoed.MiladiDate.Year, TXTDateMoed.MiladiDate.Month,
                        TXTDateMoed.MiladiDate.Day, (int) N_H.Value, (int) N_M.Value, 0);
                    res.AddReturnedValue(await q.SaveAsync());
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
            }
        }

        private void N_M_Enter(object sender, EventArgs e)
        {
            // Selects the whole value on entry so that typing replaces it.
            N_M.Select(0, 999);
        }

        private async void N_M_Leave(object sender, EventArgs e)
        {
            try
            {
                foreach (var q in _list)
                {
                    q.Date1 = new DateTime(TXTDateMoed.MiladiDate.Year, TXTDateMoed.MiladiDate.Month,
                        TXTDateMoed.MiladiDate.Day, (int) N_H.Value, (int) N_M.Value, 0);
                   // Unlike N_H_Leave, save results are not collected here, so failures only reach
                   // the log.
                   await  q.SaveAsync();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void N_H_Enter(object sender, EventArgs e)
        {
            N_H.Select(0, 999);
        }

        /// <summary>
        /// Keeps SelectedItem in step with the grid and shows that item's status in cmbState.
        /// </summary>
        private void residBusinessBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                SelectedItem = (ResidBusiness)residBusinessBindingSource.Current;
                // Only persisted items (non-empty Guid) push their status, and only while the
                // combo is shown, meaning more than one status exists.
                if (SelectedItem.Guid != Guid.Empty && cmbState.Visible)
                {
                    cmbState.SelectedValue = (int) SelectedItem.StatusId;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Same Date1 rebuild as TXTDateMoed_Leave, so changing only the hour still updates every
        /// item.
        /// </summary>
        private async void N_H_Leave(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var q in _list)
                {
                    q.Date1 = new DateTime(TXTDateMoed.MiladiDate.Year, TXTDateMoed.MiladiDate.Month,
                        TXTDateMoed.MiladiDate.Day, (int) N_H.Value, (int) N_M.Value, 0);
                    res.AddReturnedValue(await q.SaveAsync());
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                }
            }
        }
    }
}
