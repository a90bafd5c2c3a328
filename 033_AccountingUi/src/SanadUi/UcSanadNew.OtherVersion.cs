/*
 * Lets the user edit the detail rows of a SanadBusiness in a DataGridView, as part of a WinForms
 * user control. SetSanadAsync attaches a Sanad, subscribes to its item-added, item-removed and
 * ordinal-changed events, and binds the grid's BindingSource to a sortable list built from
 * Sanad.ListSanad_Det. Those handlers and AddEmpRowAsync rebind the same way. Each rebind first
 * waits until the control has a window handle, then marshals to the UI thread with BeginInvoke,
 * and most of the queued delegates check disposal and cancellation again. The current-row
 * properties read and write cells of the grid's current row, and DisableOrEnable switches the
 * row-level actions according to whether that row is manual.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using FormCustom;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs.Sanad;
using PrintV6;
using Serilog;

namespace AccountingUi.SanadUi;
    public partial class UcSanadNew : UserControl, IHasContext
    {
        #region ctor
        /// <summary>
        /// SetSanadAsync, AddEmpRowAsync and Sanad_OnOrdinalChanged share this field. Each of them
        /// cancels the current source and replaces it, so a rebind that is still waiting for the
        /// handle, or is queued on the UI thread, is dropped when a newer one starts. Each new
        /// source also cancels itself after 60 seconds, which bounds the wait for the handle.
        /// Dispose cancels and releases it.
        /// </summary>
        private CancellationTokenSource _resetBindingToken;
        private CancellationTokenSource _keyPressToken;
        private bool _isDisposed;
        private bool _isCopied;
        private decimal _price;

       #endregion

        #region events

        /// <summary>
        /// Handlers return a Task so that the code raising the event can await them. With several
        /// handlers attached, invoking the delegate returns only the last handler's task.
        /// </summary>
        public event Func<Sanad_DetBusiness, Task> OnTafsilSelected;
        public event Func<Guid, Task> OnMoeinSelected;
        public event Func<int, Task> OnSanadChanged;
        public event Func<Task> OnSaveRequest;
        public event Func<Task> OnPrintRequest;
        public event Func<Task> OnPrintCoverRequest;
        public event Func<Task> OnImportRequest;
        public event Func<Task> OnDeleteRequest;
        public event Func<Task> OnCreateRequest;
        #endregion

        #region properties
        
        /// <summary>
        /// Passed to each new Sanad_DetBusiness that AddEmpRowAsync creates.
        /// </summary>
        public string ContextGuid { get; set; }
        
        /// <summary>
        /// SetSanadAsync replaces it and Dispose sets it to null. DebitSum, CreditSum and the
        /// rebind delegates read it directly, so they require it to be set.
        /// </summary>
        public SanadBusiness Sanad { get; set; }
        
        public EnSystem Sysstem => EnSystem.Accounting;
        
        public IMenuAccess Access { get; private set; }
        
        /// <summary>
        /// Set to the detail created by AddEmpRowAsync or GridKeyPressAsync.
        /// </summary>
        public Sanad_DetBusiness SelectedItem { get; private set; }
        
        /// <summary>
        /// Becomes true as soon as Dispose sets _isDisposed, which happens before base.Dispose
        /// runs. It therefore also covers the interval in which the base flag is still false.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public bool IsFromOrder { get; set; }
        
        /// <summary>
        /// Reads and writes the DGBedehkar cell of the current row. With no current row the getter
        /// returns 0 and the setter does nothing, and a null cell also reads as 0. The setter
        /// stores text formatted with N0, so the fraction is rounded away and the group separators
        /// follow the current culture: 1234567.6 becomes "1,234,568" under a culture that groups
        /// with commas.
        /// </summary>
        public decimal Debit
        {
            get
            {
                if (DGrid.CurrentRow == null)
                {
                    return 0;
                }

                if (DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value == null) return 0;
                return PacketParser.Utilities.ParseToDecimal(DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value.ToString(),0);
            }
            set
            {
                if (DGrid.CurrentRow == null)
                {
                    return;
                }

                DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value = value.ToString("N0");
            }
        }

        /// <summary>
        /// Works like Debit, but on the DGBestankar cell of the current row.
        /// </summary>
        public decimal Credit
        {
            get
            {
                if (DGrid.CurrentRow == null)
                {
                    return 0;
                }

                if (DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value == null) return 0;
                return PacketParser.Utilities.ParseToDecimal(DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value.ToString(),0);
            }
            set
            {
                if (DGrid.CurrentRow == null)
                {
                    return;
                }

                DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value = value.ToString("N0");
            }
        }

        /// <summary>
        /// Both totals come from the Sanad object rather than from adding up the grid rows.
        /// </summary>
        public decimal DebitSum
        {
            get { return Sanad.Debit; }
        }

        public decimal CreditSum
        {
            get { return Sanad.Credit; }
        }


        /// <summary>
        /// Reads and writes the DGDescription cell of the current row. A missing row or a null cell
        /// reads as an empty string, and with no current row the setter does nothing.
        /// </summary>
        public string Description
        {
            get
            {
                if (DGrid.CurrentRow == null)
                {
                    return "";
                }

                if (DGrid[DGDescription.Index, DGrid.CurrentRow.Index].Value == null) return "";
                return DGrid[DGDescription.Index, DGrid.CurrentRow.Index].Value.ToString();
            }
            set
            {
                if (DGrid.CurrentRow == null)
                {
                    return;
                }

                DGrid[DGDescription.Index, DGrid.CurrentRow.Index].Value = value;
            }
        }

        /// <summary>
        /// LoadDecimalData sets this together with Description.
        /// </summary>
        public string DfaultDescription
        {
            get => _dfaultDescription;
            set => _dfaultDescription = value;
        }

        public int SanadNo { get; set; }

        /// <summary>
        /// Mirrors picSave.Disable, which SetSaveStatus sets.
        /// </summary>
        public bool SaveStatus => !picSave.Disable;

        /// <summary>
        /// Reads and writes the dgDecimalGuid cell of the current row. The getter unboxes the value
        /// directly, so a cell holding anything other than a Guid throws InvalidCastException
        /// instead of returning null.
        /// </summary>
        public Guid? DecimalGuid
        {
            get
            {
                if (DGrid.CurrentRow == null)
                {
                    return null;
                }

                if (DGrid[dgDecimalGuid.Index, DGrid.CurrentRow.Index].Value == null) return null;
                return (Guid)DGrid[dgDecimalGuid.Index, DGrid.CurrentRow.Index].Value;
            }
            set
            {
                if (DGrid.CurrentRow == null)
                {
                    return;
                }

                DGrid[dgDecimalGuid.Index, DGrid.CurrentRow.Index].Value = value;
            }

        }

        #endregion

        #region Method

        /// <summary>
        /// Adds a blank General detail to Sanad at position index and rebinds the grid on the UI
        /// thread. It then puts the cursor on the DGCodeMoein cell of row index - 1, so index
        /// counts from 1: index 3 selects grid row 2. An index of 0 gives row -1, which throws
        /// inside the delegate and is only logged. SelectedItem is set after the rebind, and a null
        /// Sanad returns before anything is added.
        /// </summary>
        private async Task AddEmpRowAsync(int index)
        {
            try
            {
                if (Sanad == null)
                {
                    return;
                }
                
                // Cancels any rebind still pending from SetSanadAsync, Sanad_OnOrdinalChanged or
                // an earlier call before this call's token is issued.
                _resetBindingToken?.Cancel();
                _resetBindingToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _resetBindingToken.Token; 
                
                var newItem = new Sanad_DetBusiness(ContextGuid,
                    Sysstem, Sanad.Guid, Document.General, index);
                await Sanad.AddToListSanadAsync(newItem, Sysstem);
                newItem.SetOrdinalChange(Sysstem, index);
                
                // BeginInvoke needs a window handle, so the method polls every 100 ms until one
                // exists. The 60-second token limits this to about 600 polls, and disposal ends it
                // sooner.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The delegate can run after the control is disposed, or after a newer
                        // rebind has cancelled this token, so both are checked again here.
                        if (IsDisposed || token.IsCancellationRequested) return;

                        // Assigns a fresh sortable list instead of resetting the bindings, so the
                        // grid shows the new row. A null ListSanad_Det leaves the source null.
                        sanadDetBusinessBindingSource.DataSource = Sanad.ListSanad_Det?.ToSortableBindingList(token);
                        if (DGrid.RowCount > 0)
                        {
                            DGrid.CurrentCell = DGrid[DGCodeMoein.Index, index - 1];
                        }

                        SelectedItem = newItem;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                    }
                    
                }));

            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }


        /// <summary>
        /// Attaches sanad as the edited Sanad and rebinds the grid to its detail list. The method
        /// returns once the rebind has been queued with BeginInvoke, not after it has run. sanad
        /// must not be null, because its events are subscribed without a check.
        /// </summary>
        public async Task SetSanadAsync(SanadBusiness sanad, IMenuAccess menu, bool initActions)
        {
            try
            {
                Access = menu;
                // Cancelling here drops any rebind still queued for the previous Sanad, so it
                // cannot overwrite the grid after the new one is bound.
                _resetBindingToken?.Cancel();
                _resetBindingToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _resetBindingToken.Token; 
                

                // The previous voucher's handlers are detached before the new voucher's are
                // attached, so they do not pile up.
                if (Sanad != null)
                {
                    Sanad.OnItemRemoved -= _sanad_OnItemRemoved;
                    Sanad.OnOrdinalChanged -= Sanad_OnOrdinalChanged;
                    Sanad.OnItemAdded -= Sanad_OnItemAdded;
                }

                Sanad = sanad;
                sanad.OnItemRemoved += _sanad_OnItemRemoved;
                sanad.OnOrdinalChanged += Sanad_OnOrdinalChanged;
                sanad.OnItemAdded += Sanad_OnItemAdded;


                // With initActions set, the action pictures receive their captions. The editing
                // actions are initialised only while the Sanad is not Committed, so a committed
                // Sanad gets just the two print actions.
                if (initActions)
                {
                    picPrint.Init("چاپ (Ctrl+P)");
                    picPrint2.Init("چاپ روکش سند");

                    if (Sanad.SanadSt != SanadSt.Committed)
                    {
                        picSave.Init("ذخیره (F5)");
                        picGardesh.Init("گردش حساب");
                        picImport.Init("دریافت سند از ...");
                        picAdd.Init("افزودن سطر جدید");
                        picCopy.Init("کپی سطر جاری");
                        picCut.Init("برش سطر جاری");
                        picPaste.Init("جایگذاری");
                        picDeleteRow.Init("حذف سطرجاری");
                        picDeleteAllRows.Init("حذف همه سطرها");
                        picSource.Init("منبع سند (F7)");
                        picRemove.Init("ابطال سند");
                        picMoveDown.Init("انتقال به پایین");
                        picMoveUp.Init("انتقال به بالا");
                        picAuto.Init("اقلام اتومات");
                        picManual.Init("اقلام غیر اتومات");
                        picAllArticles.Init("همه اقلام");
                        picAddSanad.Init("سند جدید");
                        picDescription.Init("شرح آماده");
                        picHistory.Init("سابقه سند");
                        picAttachment.Init("پیوست سند");
                    }
                }

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }


                // Checked again after the loop because the loop body, and its checks, are skipped
                // entirely when the handle already exists.
                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        
                        sanadDetBusinessBindingSource.DataSource =
                            Sanad.ListSanad_Det.ToSortableBindingList(token);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");

                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Refreshes the grid after Sanad reports a removed item. It calls ResetBindings(false),
        /// which makes the grid reread the items of the current data source without reporting a
        /// schema change; no new list is built.
        /// </summary>
        private async Task _sanad_OnItemRemoved(object sender, System.EventArgs e)
        {
            try
            {
                // Uses its own token rather than _resetBindingToken, so this refresh neither
                // cancels other rebinds nor can be cancelled by them. It stops only on disposal or
                // after 60 seconds.
                var token = new CancellationTokenSource(TimeSpan.FromSeconds(60)).Token; 
                if (IsDisposed || token.IsCancellationRequested) return;
                
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }
                
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;

                        sanadDetBusinessBindingSource.ResetBindings(false);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                    }
                    
                }));


            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Runs when Sanad reports an ordinal change. It rebuilds the bound list and moves the
        /// cursor to the grid row whose index equals the Ordinal of the item that changed.
        /// </summary>
        private async Task Sanad_OnOrdinalChanged(object sender, OrdinalChangedEventArgs e)
        {
            try
            {
                _resetBindingToken?.Cancel();
                _resetBindingToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _resetBindingToken.Token; 
                
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // No rebind takes place while Access is null.
                        if (Access == null) return;
                        if (IsDisposed || token.IsCancellationRequested) return;

                        // The source is cleared before the new list is assigned, so the grid
                        // passes through an empty state on every ordinal change.
                        sanadDetBusinessBindingSource.DataSource = null;

                        sanadDetBusinessBindingSource.DataSource =
                            Sanad.ListSanad_Det.ToSortableBindingList(token);

                        // The cursor moves only when Ordinal is a valid row index. With 5 rows,
                        // Ordinal 4 selects column 1 of row 4, while 5 or -1 leaves the cursor
                        // where the rebind put it.
                        if (e.Sender.Ordinal >= 0 && DGrid.RowCount - 1 >= e.Sender.Ordinal)
                            DGrid.CurrentCell = DGrid[1, e.Sender.Ordinal];
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                    }
                    
                }));

                
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Rebuilds the bound list after Sanad reports an added item. Like _sanad_OnItemRemoved, it
        /// waits for the handle under its own 60-second token.
        /// </summary>
        private async Task Sanad_OnItemAdded(object sender, System.EventArgs e)
        {
            try
            {
                var token = new CancellationTokenSource(TimeSpan.FromSeconds(60)).Token; 
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }
                    
                    
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        sanadDetBusinessBindingSource.DataSource =
                            Sanad.ListSanad_Det.ToSortableBindingList(token);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                    }
                    
                }));

            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// _isDisposed is set first, so a repeated call returns at once and pending delegates see
        /// IsDisposed as true. Cancelling the shared token ends any wait for the handle or queued
        /// rebind. Detaching the three Sanad handlers stops the Sanad from calling into this
        /// control, or holding a reference to it, after disposal. Exceptions are logged, not
        /// rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;

                _isDisposed = true;

                _resetBindingToken?.Cancel();
                _resetBindingToken?.Dispose();
                _resetBindingToken = null;


                if (Sanad != null)
                {
                    Sanad.OnItemRemoved -= _sanad_OnItemRemoved;
                    Sanad.OnOrdinalChanged -= Sanad_OnOrdinalChanged;
                    Sanad.OnItemAdded -= Sanad_OnItemAdded;
                }

                Sanad = null;
                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }


        /// <summary>
        /// Decides whether the detail shown in a grid row counts as manual. The row's DgGuid cell
        /// is unboxed to a Guid; a null or non-Guid value throws, which is logged and gives false.
        /// A Guid that is not found in ListSanad_Det, or a null Sanad, counts as manual. Otherwise
        /// the row is manual when IsFromOrder is set or the detail's AsType is Cheque or General.
        /// </summary>
        public bool IsManualSanad(int rowIndex)
        {
            var detailGuid = Guid.Empty;
            try
            {
                detailGuid = (Guid)DGrid[DgGuid.Index, rowIndex].Value;

                var detail = Sanad?.ListSanad_Det.FirstOrDefault(p => p.Guid == detailGuid);
                if (detail == null) return true;

                var doc = detail.AsType;
                return IsFromOrder || doc == Document.Cheque || doc == Document.General;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }

            return false;
        }

        /// <summary>
        /// Fills the current row from a decimal entry: both descriptions get fullDesc, the sign of
        /// price chooses the amount column, and the description and amount cells become read-only.
        /// A negative price goes to DGBedehkar as its absolute value with DGBestankar set to 0, so
        /// -250 writes 250 and 0. A positive price goes to DGBestankar with DGBedehkar set to 0,
        /// and zero leaves both amount cells untouched.
        /// </summary>
        private void LoadDecimalData(string fullDesc, decimal price, Guid decimalGuid, decimal qt)
        {
            try
            {
                if (DGrid.CurrentRow == null)
                {
                    return;
                }

                Description = fullDesc;
                DfaultDescription = fullDesc;
                if (price < 0)
                {
                    DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value=(-price);
                    DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value = 0;
                }

                else if (price > 0)
                {
                    // These cells receive decimal values directly, not the N0 text that the Debit
                    // and Credit setters write.
                    DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value = price;
                    DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value = 0;
                }

                DecimalGuid = decimalGuid;
                DGrid[dgQt.Index, DGrid.CurrentRow.Index].Value = qt;
                DGrid[DGDescription.Index, DGrid.CurrentRow.Index].ReadOnly = true;
                DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].ReadOnly = true;
                DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].ReadOnly = true;
             
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Waits for the window handle under the caller's token. Then, on the UI thread, it creates
        /// a detail with a new Guid for code and inserts it at the current row index, or at -1 when
        /// there is no current row. SelectedItem is set to the new detail before it is added. The
        /// grid is not rebound here.
        /// </summary>
        private async Task GridKeyPressAsync(char ch, string code, CancellationToken token)
        {
            try
            {
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }
                
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                
                BeginInvoke(new Action(async () =>
                {
                    try
                    {
                        if ( IsDisposed || token.IsCancellationRequested) return;

                        if (DGrid.CurrentRow == null)
                        {
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex,"");
                    }

                    SelectedItem = new Sanad_DetBusiness(Guid.NewGuid(), Sysstem, Sanad.Guid, code);
                    if (DGrid.CurrentRow != null)
                        Sanad.AddToListSanad(SelectedItem, DGrid.CurrentRow.Index);
                    else
                        Sanad.AddToListSanad(SelectedItem, -1);

                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Sets which row-level actions are available for the row at rowIndex. Each handler is
        /// removed before it is added, so repeated calls leave exactly one subscription per action,
        /// and an action that is only removed gets no click handling from here. A null Sanad throws
        /// before the try block and reaches the caller. A row Guid that matches no detail, or
        /// several, makes Single throw; that is logged and leaves the actions as they were. picAdd
        /// is enabled in every case that gets past Single.
        /// </summary>
        private void DisableOrEnable(int rowIndex)
        {
            if (Sanad == null) throw new NullReferenceException(nameof(Sanad));
            try
            {
                var detailGuid = (Guid)DGrid[DgGuid.Index, rowIndex].Value;
                var detail = Sanad.ListSanad_Det.Single(p => p.Guid == detailGuid);

                picAdd.Disable = false;
                picAdd.OnClick -= picAdd_OnClick;
                picAdd.OnClick += picAdd_OnClick;

                // A manual row can be deleted but has no source: the row delete, delete-all menu,
                // context delete and delete-all picture are enabled, and picSource is disabled and
                // detached.
                if (IsManualSanad(rowIndex))
                {
                    picSource.Disable = true;
                    picSource.OnClick -= picSource_OnClick;

                    picDeleteRow.Disable = false;
                    picDeleteRow.OnClick -= picDeleteRow_OnClick;
                    picDeleteRow.OnClick += picDeleteRow_OnClick;

                    mnuDeleteAll.Enabled = true;
                    mnuDeleteAll.Click -= mnuDeleteAll_Click;
                    mnuDeleteAll.Click += mnuDeleteAll_Click;


                    CMDelete.Enabled = true;
                    CMDelete.Click -= CMDelete_Click;
                    CMDelete.Click += CMDelete_Click;

                    picDeleteAllRows.Disable = false;
                    picDeleteAllRows.OnClick -= picDeleteAllRows_OnClick;
                    picDeleteAllRows.OnClick += picDeleteAllRows_OnClick;
                }
                else
                    if (detail.Qt > 0 || !IsManualSanad(rowIndex))
                    {
                        // For a row with a positive Qt, or one the second IsManualSanad call
                        // reports as not manual, the source action is enabled and every delete
                        // action is disabled and detached.
                        picSource.Disable = false;
                        picSource.OnClick -= picSource_OnClick;
                        picSource.OnClick += picSource_OnClick;

                        picDeleteRow.Disable = true;
                        picDeleteRow.OnClick -= picDeleteRow_OnClick;

                        picDeleteAllRows.Disable = true;
                        picDeleteAllRows.OnClick -= picDeleteAllRows_OnClick;

                        mnuDeleteAll.Enabled = false;
                        mnuDeleteAll.Click -= mnuDeleteAll_Click;


                        CMDelete.Enabled = false;
                        CMDelete.Click -= CMDelete_Click;

                    }
                    else
                    {
                        // Reached only when the second IsManualSanad call returns true and Qt is
                        // not positive. The actions are then set as for a manual row.
                        picSource.Disable = true;
                        picSource.OnClick -= picSource_OnClick;

                        picDeleteRow.Disable = false;
                        picDeleteRow.OnClick -= picDeleteRow_OnClick;
                        picDeleteRow.OnClick += picDeleteRow_OnClick;

                        picDeleteAllRows.Disable = false;
                        picDeleteAllRows.OnClick -= picDeleteAllRows_OnClick;
                        picDeleteAllRows.OnClick += picDeleteAllRows_OnClick;


                        mnuDeleteAll.Enabled = true;
                        mnuDeleteAll.Click -= mnuDeleteAll_Click;
                        mnuDeleteAll.Click += mnuDeleteAll_Click;


                        CMDelete.Enabled = true;
                        CMDelete.Click -= CMDelete_Click;
                        CMDelete.Click += CMDelete_Click;
                    }
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Searches forward from the row after the current one and wraps round. Each row is tried
        /// at most once, and the current row is checked last. Within a row, columns are tried in
        /// order: codes, names, then description. A match on a name column moves the cursor to its
        /// code column. A null cell value is treated as empty text.
        /// </summary>
        public void Search(string sstr)
        {
            try
            {
                if (DGrid.CurrentRow == null)
                {
                    return;
                }

                // j starts at the current row and is advanced before each check, so with 4 rows
                // and the cursor on row 2 the rows are tried in the order 3, 0, 1, 2. Contains is
                // case-sensitive. An empty sstr matches the first row tried, and a null sstr
                // throws, which is logged.
                int j = DGrid.CurrentRow.Index;
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    j = j + 1;
                    if (j == DGrid.RowCount) j = 0;
                    if (Convert.ToString(DGrid[DGCodeMoein.Index, j].Value).Contains(sstr))
                    {
                        DGrid.CurrentCell = DGrid[DGCodeMoein.Index, j];
                        break;
                    }

                    if (Convert.ToString(DGrid[dgMoeinName.Index, j].Value).Contains(sstr))
                    {
                        DGrid.CurrentCell = DGrid[DGCodeMoein.Index, j];
                        break;

                    }

                    if (Convert.ToString(DGrid[DGCodeTafsil.Index, j].Value).Contains(sstr))
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil.Index, j];
                        break;

                    }

                    if (Convert.ToString(DGrid[dgTafsilName.Index, j].Value).Contains(sstr))
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil.Index, j];
                        break;

                    }

                    if (Convert.ToString(DGrid[DGCodeTafsil2.Index, j].Value).Contains(sstr))
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil2.Index, j];
                        break;

                    }

                    if (Convert.ToString(DGrid[dgTafsil2Name.Index, j].Value).Contains(sstr))
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil2.Index, j];
                        break;

                    }

                    if (Convert.ToString(DGrid[DGCodeTafsil3.Index, j].Value).Contains(sstr))
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil3.Index, j];
                        break;

                    }

                    if (Convert.ToString(DGrid[dgTafsil3Name.Index, j].Value).Contains(sstr))
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil3.Index, j];
                        break;

                    }

                    if (Convert.ToString(DGrid[DGCodeTafsil4.Index, j].Value).Contains(sstr))
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil4.Index, j];
                        break;

                    }

                    if (Convert.ToString(DGrid[dgTafsil4Name.Index, j].Value).Contains(sstr))
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil4.Index, j];
                        break;

                    }

                    if (Convert.ToString(DGrid[DGDescription.Index, j].Value).Contains(sstr))
                    {
                        DGrid.CurrentCell = DGrid[DGDescription.Index, j];
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Read back through SaveStatus.
        /// </summary>
        public void SetSaveStatus(bool status)
        {
            picSave.Disable = !status;
        }

        /// <summary>
        /// The regular print picture and picPrint2 always share the same status.
        /// </summary>
        public void SetPrintStatus(bool status)
        {
            try
            {
                picPrint.Disable = !status;
                picPrint2.Disable = !status;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        public void SetRemoveStatus(bool status)
        {
            picRemove.Disable = !status;
        }

        /// <summary>
        /// Goes through the row-delete picture's click instead of deleting directly, so the
        /// handlers attached to that picture decide what happens.
        /// </summary>
        public void DeleteAction()
        {
            picDeleteRow.PerformClick();
        }

        /// <summary>
        /// The returned Task is discarded, so the save is not awaited and its exceptions do not
        /// reach this caller.
        /// </summary>
        public void SaveAction()
        {
            OnSaveRequest?.Invoke();
        }

        /// <summary>
        /// Only the code columns for the second to fourth Tafsil levels change visibility;
        /// DGCodeTafsil and the name columns keep their state.
        /// </summary>
        public void SetTafsilVisibe(bool visibe)
        {
            try
            {
                DGCodeTafsil2.Visible=DGCodeTafsil3.Visible=DGCodeTafsil4.Visible = visibe;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }
        #endregion

        #region windows Gen

        /// <summary>
        /// Dispose disposes this before base.Dispose runs.
        /// </summary>
        private IContainer components;
        private UcGroupBox ucGroupBox1;
        /// <summary>
        /// The data source of DGrid. Each rebind assigns it a new sortable list built from
        /// Sanad.ListSanad_Det, except in _sanad_OnItemRemoved, which resets it in place.
        /// </summary>
        private BindingSource sanadDetBusinessBindingSource;
        internal DataGridView DGrid;
        private UcActionPictureBox picPrint2;
        private UcActionPictureBox picPrint;
        private UcActionPictureBox picGardesh;
        private UcActionPictureBox picImport;
        private UcActionPictureBox picCut;
        private UcActionPictureBox picDeleteRow;
        private UcActionPictureBox picCopy;
        private UcActionPictureBox picPaste;
        private UcActionPictureBox picAdd;
        private UcActionPictureBox picDeleteAllRows;
        private UcActionPictureBox picSource;
        private UcActionPictureBox picRemove;
        private UcActionPictureBox picMoveUp;
        private UcActionPictureBox picMoveDown;
        private UcActionPictureBox picAllArticles;
        private UcActionPictureBox picAuto;
        private UcActionPictureBox picManual;
        private FlowLayoutPanel pnlContent;
        private UcActionPictureBox picSave;
        private UcActionPictureBox picAddSanad;
        private UcActionPictureBox picDescription;
        private UcActionPictureBox picHistory;
        /// <summary>
        /// Holds each row's detail Guid; IsManualSanad and DisableOrEnable use it to find the
        /// matching item in ListSanad_Det.
        /// </summary>
        private DataGridViewTextBoxColumn DgGuid;
        private DataGridViewTextBoxColumn DgOrdinal;
        private DataGridViewTextBoxColumn DGCodeMoein;
        private DataGridViewTextBoxColumn DGCodeTafsil;
        private DataGridViewTextBoxColumn DGCodeTafsil2;
        private DataGridViewTextBoxColumn DGCodeTafsil3;
        private DataGridViewTextBoxColumn DGCodeTafsil4;
        private DataGridViewTextBoxColumn DGDescription;
        private DataGridViewTextBoxColumn DGBedehkar;
        private DataGridViewTextBoxColumn DGBestankar;
        /// <summary>
        /// Backs the DecimalGuid property and is filled by LoadDecimalData.
        /// </summary>
        private DataGridViewTextBoxColumn dgDecimalGuid;
        /// <summary>
        /// Receives qt from LoadDecimalData.
        /// </summary>
        private DataGridViewTextBoxColumn dgQt;
        /// <summary>
        /// Search also looks in the name columns; a match there moves the cursor to the code column
        /// of the same level.
        /// </summary>
        private DataGridViewTextBoxColumn dgMoeinName;
        private DataGridViewTextBoxColumn dgTafsilName;
        private DataGridViewTextBoxColumn dgTafsil2Name;
        private DataGridViewTextBoxColumn dgTafsil3Name;
        private DataGridViewTextBoxColumn dgTafsil4Name;
        internal ContextMenuStrip CMS;
        internal ToolStripMenuItem CMReport;
        internal ToolStripMenuItem CMDelete;
        internal ToolStripSeparator ToolStripSeparator1;
        internal ToolStripMenuItem CMMoveUP;
        internal ToolStripMenuItem CMMoveDown;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem mnuDeleteAll;
        private ToolStripMenuItem mnuAddRow;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem mnuCopySanadToClipBoard;
        private UcActionPictureBox picAttachment;
       
        #endregion


    }
