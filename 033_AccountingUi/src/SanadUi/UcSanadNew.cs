/*
 * Shows the detail lines of one SanadBusiness in DGrid, bound through
 * sanadDetBusinessBindingSource, and turns toolbar, context-menu and key actions into changes on
 * the Sanad it holds. SetSanadAsync has to run first: it subscribes to the sanad's add, remove and
 * ordinal events, and can also wire click handlers, shortcut keys and captions. Those event
 * handlers, AddEmpRowAsync and GridKeyPressAsync all wait until the window handle exists, then
 * queue their grid work onto the UI thread with BeginInvoke, checking IsDisposed and a 60-second
 * cancellation token. The shared _resetBindingToken lets a newer rebind cancel an older one that
 * is still pending. Debit, Credit, Description and DecimalGuid read and write cells of the current
 * row, and save requests go to the host through OnSaveRequest.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Properties;
using EntityCache.Business;
using EventArgs = System.EventArgs;
using FormCustom;
using PacketParser.EventArgs.Sanad;
using static PacketParser.Utilities;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.SanadUi
{
    public partial class UcSanadNew : UserControl, PacketParser.Entities.Interfaces.IHasContext
    {
        /// <summary>
        /// Shared by SetSanadAsync, AddEmpRowAsync and Sanad_OnOrdinalChanged. Each of them cancels
        /// the previous source and creates a new one, so an older rebind that is still waiting for
        /// the handle gives up. Dispose cancels and releases it.
        /// </summary>
        private CancellationTokenSource _resetBindingToken;
        private CancellationTokenSource _keyPressToken;
        /// <summary>
        /// Set only by Dispose. It makes a second Dispose call return at once and feeds the
        /// IsDisposed property checked by the background waits.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// While true, GridKeyPressAsync ignores every key before looking at the column.
        /// </summary>
        private bool _isCopied;
        private decimal _price;
        private IContainer components;
        private UcGroupBox ucGroupBox1;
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
        internal ContextMenuStrip CMS;
        internal ToolStripMenuItem CMReport;
        internal ToolStripMenuItem CMDelete;
        internal ToolStripSeparator ToolStripSeparator1;
        internal ToolStripMenuItem CMMoveUP;
        internal ToolStripMenuItem CMMoveDown;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem mnuDeleteAll;
        private ToolStripMenuItem mnuAddRow;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem mnuCopySanadToClipBoard;
        private UcActionPictureBox picAttachment;
        /// <summary>
        /// Holds each row's detail Guid. IsManualSanad and DisableOrEnable unbox it to Guid and
        /// look up the matching Sanad_DetBusiness in Sanad.ListSanad_Det.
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
        /// Backs the DecimalGuid property. Its value is unboxed straight to Guid when read.
        /// </summary>
        private DataGridViewTextBoxColumn dgDecimalGuid;
        /// <summary>
        /// Receives the quantity written by LoadDecimalData.
        /// </summary>
        private DataGridViewTextBoxColumn dgQt;
        private DataGridViewTextBoxColumn dgMoeinName;
        private DataGridViewTextBoxColumn dgTafsilName;
        private DataGridViewTextBoxColumn dgTafsil2Name;
        private DataGridViewTextBoxColumn dgTafsil3Name;
        private DataGridViewTextBoxColumn dgTafsil4Name;
        private UcActionPictureBox picNote;

        #region Events

        /// <summary>
        /// Handlers return Task. SaveAction invokes OnSaveRequest without awaiting it, so the
        /// control does not wait for the host to finish.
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

        #region Properties

        /// <summary>
        /// Passed into each new Sanad_DetBusiness that AddEmpRowAsync creates.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// Replace it through SetSanadAsync, because that method moves the three event
        /// subscriptions from the old instance to the new one. Dispose sets it to null.
        /// </summary>
        public SanadBusiness Sanad { get; set; }
        /// <summary>
        /// A fixed value, passed as the system argument to every Sanad and detail call in this
        /// control.
        /// </summary>
        public EnSystem Sysstem => EnSystem.Sanad;

        /// <summary>
        /// Set by SetSanadAsync. Its SanadInsert flag decides whether the description action is
        /// wired, and GridKeyPressAsync reads its ListHesabTafsil flag.
        /// </summary>
        public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }

        /// <summary>
        /// Assigned by AddEmpRowAsync to the row it creates. MoveUp and MoveDown shift its Ordinal,
        /// and when it is null they throw and the error is only logged.
        /// </summary>
        public Sanad_DetBusiness SelectedItem { get; private set; }

        /// <summary>
        /// Becomes true as soon as Dispose sets _isDisposed, before base.Dispose runs, so pending
        /// waits stop early.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// When true, IsManualSanad treats every row it finds in the list as manual, whatever its
        /// document type.
        /// </summary>
        public bool IsFromOrder { get; set; }

        /// <summary>
        /// Works on the DGBedehkar cell of the current row. With no current row or an empty cell,
        /// reading gives 0 and writing does nothing.
        /// </summary>
        public decimal Debit
        {
            get
            {
                if (DGrid.CurrentRow == null)
                {
                    return 0;
                }

                if (DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value == null)
                {
                    return 0;
                }

                // The cell holds text, so the value is parsed back to a decimal by ParseToDecimal.
                return ParseToDecimal(DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value.ToString());
            }
            set
            {
                if (DGrid.CurrentRow == null)
                {
                    return;
                }

                // Stored as "N0" text, so any fraction is rounded away: 1234.6 is stored as 1,235,
                // with the group separator taken from the current culture.
                DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value = value.ToString("N0");
            }
        }

        /// <summary>
        /// The same contract as Debit, applied to the DGBestankar cell.
        /// </summary>
        public decimal Credit
        {
            get
            {
                if (DGrid.CurrentRow == null)
                {
                    return 0;
                }

                if (DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value == null)
                {
                    return 0;
                }

                return ParseToDecimal(DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value.ToString());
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
        /// The totals come from Sanad, not from summing the grid. Reading them with no sanad set
        /// throws NullReferenceException.
        /// </summary>
        public decimal DebitSum => Sanad.Debit;

        public decimal CreditSum => Sanad.Credit;

        /// <summary>
        /// Gives an empty string, never null, when there is no current row or the cell is empty.
        /// The setter does nothing without a current row.
        /// </summary>
        public string Description
        {
            get
            {
                if (DGrid.CurrentRow == null)
                {
                    return "";
                }

                if (DGrid[DGDescription.Index, DGrid.CurrentRow.Index].Value == null)
                {
                    return "";
                }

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
        /// LoadDecimalData sets it to the same text it writes into the description cell.
        /// </summary>
        public string DfaultDescription
        {
            get { return _dfaultDescription; }
            set { _dfaultDescription = value; }
        }

        public int SanadNo { get; set; }
        /// <summary>
        /// Mirrors picSave.Enabled, which SetSaveStatus sets.
        /// </summary>
        public bool SaveStatus => picSave.Enabled;

        /// <summary>
        /// Null when there is no current row or the cell is empty. Any other non-Guid cell value
        /// throws InvalidCastException on the unboxing cast.
        /// </summary>
        public Guid? DecimalGuid
        {
            get
            {
                if (DGrid.CurrentRow == null)
                {
                    return null;
                }

                if (DGrid[dgDecimalGuid.Index, DGrid.CurrentRow.Index].Value == null)
                {
                    return null;
                }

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

        /// <summary>
        /// The getter reads only pnlContent. The setter shows or hides both pnlContent and
        /// ucGroupBox1.
        /// </summary>
        public bool ShowActionBar
        {
            get => pnlContent.Visible;
            set => pnlContent.Visible = ucGroupBox1.Visible = value;
        }
        #endregion

        #region Method

        /// <summary>
        /// Creates a free-document detail at the given ordinal, adds it to Sanad, rebinds the grid
        /// and puts the cursor on the moein cell of grid row index - 1. So index 3 selects the
        /// third row. Index 0 would point at row -1, which throws inside the queued action and is
        /// only logged.
        /// </summary>
        private async Task AddEmpRowAsync(int index)
        {
            try
            {
                if (Sanad == null)
                {
                    return;
                }

                // Cancelling here stops any older rebind from this method, SetSanadAsync or
                // Sanad_OnOrdinalChanged that is still waiting. The 60000 ms timeout ends this
                // call's own wait after a minute.
                _resetBindingToken?.Cancel();
                _resetBindingToken = new CancellationTokenSource(60000);
                var token = _resetBindingToken.Token;

                var newItem = new Sanad_DetBusiness(ContextGuid, Sysstem, Sanad.Guid, Document.FreeDocument, index);
                await Sanad.AddToListSanadAsync(newItem, this.Sysstem);

                // The ordinal is set again once the item is in the list, with false as the last
                // argument, whereas MoveUp and MoveDown pass true.
                newItem.SetOrdinalChange(Sysstem, index, false);

                // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
                // exists. It gives up on dispose, on cancellation or on the timeout.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                // BeginInvoke only queues the work on the UI thread, so the awaited task finishes
                // before the grid is rebound.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        // Assigning a new DataSource rebuilds every row from the list. The same
                        // token is passed on, so a rebind that was cancelled meanwhile can be cut
                        // short.
                        sanadDetBusinessBindingSource.DataSource = Sanad.ListSanad_Det?.ToSortableBindingList(token);
                        if (DGrid.RowCount > 0)
                        {
                            DGrid.CurrentCell = DGrid[DGCodeMoein.Index, index - 1];
                        }

                        // Set to the new item even when the grid has no rows to focus.
                        SelectedItem = newItem;
                    }
                    catch (Exception exception)
                    {
                        Serilog.Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Entry point for loading a sanad, and it must run before the row actions have anything to
        /// work on. When initActions is true it also wires every click handler and shortcut key.
        /// Each call with initActions true adds the handlers again, so call it that way once per
        /// control.
        /// </summary>
        public async Task SetSanadAsync(SanadBusiness sanad, AccountingDal.Access.Interfaces.IMenuAccess menu,
            bool initActions)
        {
            try
            {
                Access = menu;
                _resetBindingToken?.Cancel();
                _resetBindingToken = new CancellationTokenSource(60000);
                var token = _resetBindingToken.Token;
                // Detach from the previous sanad so that its add, remove and ordinal events no
                // longer touch this grid.
                if (Sanad != null)
                {
                    Sanad.OnItemRemoved -= _sanad_OnItemRemoved;
                    Sanad.OnOrdinalChanged -= Sanad_OnOrdinalChanged;
                    Sanad.OnItemAdded -= Sanad_OnItemAdded;
                }

                // If sanad is null, Sanad is already null when the next line throws. The exception
                // is logged, and the control is left with no sanad and no subscriptions.
                Sanad = sanad;
                sanad.OnItemRemoved += _sanad_OnItemRemoved;

                sanad.OnOrdinalChanged += Sanad_OnOrdinalChanged;
                sanad.OnItemAdded += Sanad_OnItemAdded;
                // Waits for the handle in the same way as AddEmpRowAsync, sharing the token so
                // that a later SetSanadAsync call abandons this one.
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

                // The wiring runs on the UI thread and is not awaited, so handlers may be attached
                // only after this method has returned.
                BeginInvoke(new Action(() =>
                {
                    if (initActions)
                    {
                        picAdd.OnClick += picAdd_OnClick;
                        picSource.OnClick += picSource_OnClick;
                        picDeleteRow.OnClick += picDeleteRow_OnClick;
                        picDeleteAllRows.OnClick += picDeleteAllRows_OnClick;
                        picMoveDown.OnClick += picMoveDown_OnClick;
                        picMoveUp.OnClick += picMoveUp_OnClick;
                        picSave.OnClick += picSave_OnClick;
                        mnuAddRow.Click += mnuAddRow_Click;
                        mnuDeleteAll.Click += mnuDeleteAll_Click;
                        CMDelete.Click += CMDelete_Click;
                        CMMoveDown.Click += CMMoveDown_Click;
                        CMMoveUP.Click += CMMoveUP_Click;
                        CMReport.Click += CMReport_Click;
                        // The description action is wired only when the menu access allows
                        // SanadInsert.
                        if (Access.SanadInsert)
                        {
                            picDescription.OnClick += picDescription_OnClick;
                        }

                        picImport.OnClick += picImport_OnClick;
                        picGardesh.OnClick += picGardesh_OnClick;
                        picCopy.OnClick += picCopy_OnClick;
                        picPaste.OnClick += picPaste_OnClick;
                        picNote.OnClick += picNote_OnClick;
                        picHistory.OnClick += picHistory_OnClick;
                        mnuCopySanadToClipBoard.Click += mnuCopySanadToClipBoard_Click;
                        // The keys come from configuration. A key equal to Keys.None leaves the
                        // caption set in the designer unchanged.
                        var hotKey = ConfigInitializeHelper.GetHotKey();
                        picAdd.ShortcutKey = hotKey.Addhotkey;
                        picDeleteRow.ShortcutKey = hotKey.Deletehotkey;
                        picDeleteAllRows.ShortcutKey = hotKey.Clearallhotkey;
                        picMoveDown.ShortcutKey = hotKey.Downhotkey;
                        picMoveUp.ShortcutKey = hotKey.Uphotkey;
                        picSave.ShortcutKey = hotKey.Savehotkey;
                        picDescription.ShortcutKey = hotKey.Descriptionhotkey;
                        picSource.ShortcutKey = hotKey.Sourcehotkey;
                        // Both print buttons share one hot key.
                        picPrint2.ShortcutKey = picPrint.ShortcutKey = hotKey.Printhotkey;
                        picCopy.ShortcutKey = hotKey.CopyHotKey;
                        picPaste.ShortcutKey = hotKey.PasteHotKey;
                        // Seven buttons get the key appended to their caption, as translated text
                        // followed by the key name in brackets, for example "(F2)". Save,
                        // description, source and print get the key but keep their caption.
                        if (hotKey.Addhotkey != Keys.None)
                        {
                            picAdd.Text = $"{PacketParser.Utilities.GetTranslate("افزودن سطر")}({hotKey.Addhotkey})";
                        }

                        if (hotKey.Deletehotkey != Keys.None)
                        {
                            picDeleteRow.Text =
                                $"{PacketParser.Utilities.GetTranslate("حذف سطر جاری")}({hotKey.Deletehotkey})";
                        }

                        if (hotKey.Clearallhotkey != Keys.None)
                        {
                            picDeleteAllRows.Text =
                                $"{PacketParser.Utilities.GetTranslate("حذف تمامی سطرهای سند")}({hotKey.Clearallhotkey})";
                        }

                        if (hotKey.Downhotkey != Keys.None)
                        {
                            picMoveDown.Text =
                                $"{PacketParser.Utilities.GetTranslate("انتقال سطر به پایین")}({hotKey.Downhotkey})";
                        }

                        if (hotKey.Uphotkey != Keys.None)
                        {
                            picMoveUp.Text =
                                $"{PacketParser.Utilities.GetTranslate("انتقال سطر به بالا")}({hotKey.Uphotkey})";
                        }

                        if (hotKey.CopyHotKey != Keys.None)
                        {
                            picCopy.Text =
                                $"{PacketParser.Utilities.GetTranslate("کپی کردن سند جاری")}({hotKey.CopyHotKey})";
                        }

                        if (hotKey.PasteHotKey != Keys.None)
                        {
                            picPaste.Text =
                                $"{PacketParser.Utilities.GetTranslate("جایگذاری سند")}({hotKey.PasteHotKey})";
                        }
                    }
                }));
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Runs when Sanad removes an item. It does not replace the DataSource; it only asks the
        /// existing binding to re-read the list. Its token is a fresh local source, not
        /// _resetBindingToken, so only dispose or the 60-second timeout can stop it.
        /// </summary>
        private async Task _sanad_OnItemRemoved(object sender, EventArgs e)
        {
            try
            {
                var token = new CancellationTokenSource(60000).Token;
                // The body returns at once, so this loop acts as a single check made before the
                // wait starts.
                while (IsDisposed || token.IsCancellationRequested)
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

                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        // ResetBindings with false tells the bound grid to re-read every item
                        // while keeping its columns.
                        sanadDetBusinessBindingSource.ResetBindings(false);
                    }
                    catch (Exception exception)
                    {
                        Serilog.Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Runs when an ordinal changes. Unlike removal, it builds a new bound list from
        /// ListSanad_Det and then resets, so the row order follows the new ordinals. It uses the
        /// shared token, so a later rebind supersedes it.
        /// </summary>
        private async Task Sanad_OnOrdinalChanged(object sender, OrdinalChangedEventArgs e)
        {
            try
            {
                _resetBindingToken?.Cancel();
                _resetBindingToken = new CancellationTokenSource(60000);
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

                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // When Sanad or its list is null, DataSource becomes null and the grid is
                        // emptied.
                        sanadDetBusinessBindingSource.DataSource =
                            Sanad?.ListSanad_Det?.ToSortableBindingList(token);
                        sanadDetBusinessBindingSource.ResetBindings(false);
                    }
                    catch (Exception exception)
                    {
                        Serilog.Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Runs when Sanad adds an item. It rebinds the whole list and moves the cursor to the
        /// moein cell of the last grid row. Like the removal handler, it uses a local token that
        /// nothing else can cancel.
        /// </summary>
        private async Task Sanad_OnItemAdded(object sender, EventArgs e)
        {
            try
            {
                var token = new CancellationTokenSource(60000).Token;
                while (IsDisposed || token.IsCancellationRequested)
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

                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        // Sanad is dereferenced without a null check. If it is null here, the
                        // exception is caught below and only logged.
                        sanadDetBusinessBindingSource.DataSource = Sanad.ListSanad_Det.ToSortableBindingList(token);
                        if (DGrid.RowCount > 0)
                        {
                            DGrid.CurrentCell = DGrid[DGCodeMoein.Index, DGrid.RowCount - 1];
                        }
                    }
                    catch (Exception exception)
                    {
                        Serilog.Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Runs its cleanup once. It stops pending waits through the shared token, detaches from
        /// Sanad so its events no longer reach a disposed control, and then disposes the designer
        /// components and the base control. Exceptions are logged, not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                // Set before anything else so that the IsDisposed checks in the polling loops see
                // it at once.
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
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// Decides whether a row counts as manually entered. A row whose detail is not in the list,
        /// or any row while IsFromOrder is set, counts as manual. Otherwise only FreeDocument and
        /// Unknown rows do. A bad row index or a non-Guid cell is logged and gives false. Example:
        /// IsFromOrder false and a detail of any other document type gives false.
        /// </summary>
        public bool IsManualSanad(int rowIndex)
        {
            var detailGuid = Guid.Empty;
            try
            {
                detailGuid = (Guid)DGrid[DgGuid.Index, rowIndex].Value;
                var det = Sanad?.ListSanad_Det?.FirstOrDefault(p => p.Guid == detailGuid);

                if (det == null)
                {
                    return true;
                }

                var document = det.AsType;
                if (IsFromOrder)
                {
                    return true;
                }

                return document == Document.FreeDocument || document == Document.Unknown;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }

            return false;
        }

        /// <summary>
        /// Fills the current row from price × qt, rounded to 3 decimals. A negative amount goes to
        /// debit as a positive number and a positive amount goes to credit; zero leaves both cells
        /// as they were. Example: price 1250.5 and qt -2 give -2501.0, so debit is 2501.0 and
        /// credit is 0. Unlike the Debit setter, the cells get raw decimals rather than "N0" text.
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
                var mablagh = Math.Round(price * qt, 3);
                if (mablagh < 0)
                {
                    DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value = -mablagh;
                    DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value = 0;
                }
                else if (mablagh > 0)
                {
                    DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].Value = mablagh;
                    DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].Value = 0;
                }

                // DecimalGuid and the quantity cell are written even when the amount is zero.
                DecimalGuid = decimalGuid;
                DGrid[dgQt.Index, DGrid.CurrentRow.Index].Value = qt;
                // The description and both amount cells of the row are locked, so the user cannot
                // edit values derived from price and quantity.
                DGrid[DGDescription.Index, DGrid.CurrentRow.Index].ReadOnly = true;
                DGrid[DGBedehkar.Index, DGrid.CurrentRow.Index].ReadOnly = true;
                DGrid[DGBestankar.Index, DGrid.CurrentRow.Index].ReadOnly = true;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// Handles a typed character on the UI thread. In the description column, '+' moves the
        /// credit amount to debit, '-' moves the debit amount to credit, and Enter moves to the
        /// next row's moein cell. In other columns those symbols are ignored. A digit then opens
        /// the lookup for the current column. The caller supplies the token.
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

                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        // CurrentRow is checked here, but the later CurrentCell accesses assume a
                        // current cell exists. If one is missing, the NullReferenceException is
                        // caught below and logged.
                        if (IsDisposed || _isCopied || DGrid.CurrentRow == null)
                        {
                            return;
                        }

                        if (DGrid.CurrentCell.ColumnIndex == DGDescription.Index)
                        {
                            if (ch == '+')
                            {
                                // Debit = Credit: with credit 5000, debit becomes "5,000" and
                                // credit becomes "0". Credit is read before it is cleared, so the
                                // order of these two lines matters.
                                Debit = Credit;
                                Credit = 0;
                                return;
                            }

                            if (ch == '-')
                            {
                                Credit = Debit;
                                Debit = 0;
                                return;
                            }

                            // (char)13 is the carriage return sent by Enter. Unlike '+' and '-',
                            // Enter does not return here, so the access check below still runs.
                            if (ch == (char)13)
                            {
                                if (DGrid.CurrentRow == null)
                                {
                                    return;
                                }

                                // On the last row Enter leaves the cursor where it is.
                                if (DGrid.CurrentRow.Index + 1 >= DGrid.RowCount)
                                {
                                }
                                else
                                {
                                    DGrid.CurrentCell = DGrid[DGCodeMoein.Index, DGrid.CurrentRow.Index + 1];
                                }
                            }
                        }
                        else
                        {
                            // Characters not listed here leave the switch and go on to the access
                            // and lookup checks.
                            switch (ch)
                            {
                                case '*':
                                    return;
                                case '+':
                                // '-', '.' and '/' are matched together with a C# 9 or-pattern and
                                // share the return with '+'.
                                case '-' or '.' or '/':
                                    return;
                                case (char)13:
                                    {
                                        if (DGrid.CurrentRow == null)
                                        {
                                            return;
                                        }

                                        if (DGrid.CurrentRow.Index + 1 >= DGrid.RowCount)
                                        {
                                        }
                                        else
                                        {
                                            DGrid.CurrentCell = DGrid[DGCodeMoein.Index, DGrid.CurrentRow.Index + 1];
                                        }

                                        break;
                                    }
                            }
                        }

                        // Without ListHesabTafsil the cursor is sent to the description cell.
                        // When Access is null the expression yields false, so there is no
                        // redirect.
                        if (!Access?.ListHesabTafsil ?? false)
                        {
                            DGrid.CurrentCell = DGrid[DGDescription.Index, DGrid.CurrentRow.Index];
                            return;
                        }

                        // Typing in the description column never opens a lookup.
                        if (DGrid.CurrentCell.ColumnIndex == DGDescription.Index)
                        {
                            return;
                        }

                        // A lookup opens only for a key that RemoveNoNumbers turns into at least one
                        // digit. The keyboard-layout test narrows which characters count.
                        if ((CultureInfo.CurrentCulture.KeyboardLayoutId != 0x0429 ||
                             (ch <= 0x64c || ch >= 0x656) && ch.ToString().IsPersianText()) &&
                            ch.ToString().RemoveNoNumbers().Length != 0)
                        {
                            // Each code column opens its own lookup level. Any column other than
                            // DGCodeMoein and the first three tafsil columns falls to Four. The
                            // lookups are started without waiting for them.
                            switch (DGrid.CurrentCell.ColumnIndex)
                            {
                                case var columnIndex when columnIndex == DGCodeMoein.Index:
                                    // Exceptions thrown after the first await inside these calls
                                    // never reach the catch below, because the tasks are not
                                    // awaited.
                                    SelectMoeinAsync();
                                    break;
                                case var columnIndex when columnIndex == DGCodeTafsil.Index:
                                    SelectTafsilAsync(EnMoeinTafsilRelationLevel.One);
                                    break;
                                case var columnIndex when columnIndex == DGCodeTafsil2.Index:
                                    SelectTafsilAsync(EnMoeinTafsilRelationLevel.Two);
                                    break;
                                case var columnIndex when columnIndex == DGCodeTafsil3.Index:
                                    SelectTafsilAsync(EnMoeinTafsilRelationLevel.Three);
                                    break;
                                default:
                                    SelectTafsilAsync(EnMoeinTafsilRelationLevel.Four);
                                    break;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        Serilog.Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Enables or disables row actions to match the row at rowIndex. Add stays enabled. Manual
        /// rows get delete actions and no source action; other rows get the source action and no
        /// deletes. It throws NullReferenceException to the caller when Sanad is null, because that
        /// check sits outside the try.
        /// </summary>
        private void DisableOrEnable(int rowIndex)
        {
            if (Sanad == null)
            {
                throw new NullReferenceException(nameof(Sanad));
            }

            try
            {
                var detailGuid = (Guid)DGrid[DgGuid.Index, rowIndex].Value;

                // Single throws when no detail, or more than one, has this Guid. The exception is
                // logged and the buttons keep their previous state.
                var item = Sanad.ListSanad_Det.Single(p => p.Guid == detailGuid);

                #region New Formola

                picAdd.Enabled = true;
                // Removing before adding keeps this call from attaching a second copy of the
                // handler each time the row changes.
                picAdd.OnClick -= picAdd_OnClick;
                picAdd.OnClick += picAdd_OnClick;
                if (IsManualSanad(rowIndex))
                {
                    picSource.Enabled = false;
                    picSource.OnClick -= picSource_OnClick;
                    picDeleteRow.Enabled = true;
                    picDeleteRow.OnClick -= picDeleteRow_OnClick;
                    picDeleteRow.OnClick += picDeleteRow_OnClick;
                    mnuDeleteAll.Enabled = true;
                    mnuDeleteAll.Click -= mnuDeleteAll_Click;
                    mnuDeleteAll.Click += mnuDeleteAll_Click;
                    CMDelete.Enabled = true;
                    CMDelete.Click -= CMDelete_Click;
                    CMDelete.Click += CMDelete_Click;
                    picDeleteAllRows.Enabled = true;
                    picDeleteAllRows.OnClick -= picDeleteAllRows_OnClick;
                    picDeleteAllRows.OnClick += picDeleteAllRows_OnClick;
                }
                else if (item.Qt > 0 || !IsManualSanad(rowIndex))
                {
                    picSource.Enabled = true;
                    picSource.OnClick -= picSource_OnClick;
                    picSource.OnClick += picSource_OnClick;
                    picDeleteRow.Enabled = false;
                    picDeleteRow.OnClick -= picDeleteRow_OnClick;
                    picDeleteAllRows.Enabled = false;
                    picDeleteAllRows.OnClick -= picDeleteAllRows_OnClick;
                    mnuDeleteAll.Enabled = false;
                    mnuDeleteAll.Click -= mnuDeleteAll_Click;
                    CMDelete.Enabled = false;
                    CMDelete.Click -= CMDelete_Click;
                }
                else
                {
                    picSource.Enabled = false;
                    picSource.OnClick -= picSource_OnClick;
                    picDeleteRow.Enabled = true;
                    picDeleteRow.OnClick -= picDeleteRow_OnClick;
                    picDeleteRow.OnClick += picDeleteRow_OnClick;
                    picDeleteAllRows.Enabled = true;
                    picDeleteAllRows.OnClick -= picDeleteAllRows_OnClick;
                    picDeleteAllRows.OnClick += picDeleteAllRows_OnClick;
                    mnuDeleteAll.Enabled = true;
                    mnuDeleteAll.Click -= mnuDeleteAll_Click;
                    mnuDeleteAll.Click += mnuDeleteAll_Click;
                    CMDelete.Enabled = true;
                    CMDelete.Click -= CMDelete_Click;
                    CMDelete.Click += CMDelete_Click;
                }

                #endregion
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Searches the rows after the current one and wraps back to the top. Each row is visited
        /// once, and the current row comes last. With 5 rows and current row 3, the visit order is
        /// 4, 0, 1, 2, 3.
        /// </summary>
        public void Search(string sstr)
        {
            try
            {
                if (DGrid.CurrentRow == null)
                {
                    return;
                }

                var intRow = DGrid.CurrentRow.Index;
                var rc = 0;
                // Within a row, columns are tested in this order: moein code and name, the four
                // tafsil code and name pairs, then description. The first hit wins.
                for (rc = 0; rc <= DGrid.RowCount - 1; rc++)
                {
                    intRow += 1;
                    if (intRow == DGrid.RowCount)
                    {
                        intRow = 0;
                    }

                    // String.Contains is ordinal and case-sensitive. An empty sstr matches any
                    // non-null cell, so it simply moves to the next row with a moein value. A null
                    // sstr throws, and the exception is logged.
                    if (DGrid[DGCodeMoein.Index, intRow].Value?.ToString().Contains(sstr) ?? false)
                    {
                        DGrid.CurrentCell = DGrid[DGCodeMoein.Index, intRow];
                        return;
                    }

                    // A hit in a name column puts the cursor on the matching code column, not on
                    // the name cell.
                    if (DGrid[dgMoeinName.Index, intRow].Value?.ToString().Contains(sstr) ?? false)
                    {
                        DGrid.CurrentCell = DGrid[DGCodeMoein.Index, intRow];
                        return;
                    }

                    if (DGrid[DGCodeTafsil.Index, intRow].Value?.ToString().Contains(sstr) ?? false)
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil.Index, intRow];
                        return;
                    }

                    if (DGrid[dgTafsilName.Index, intRow].Value?.ToString().Contains(sstr) ?? false)
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil.Index, intRow];
                        return;
                    }

                    if (DGrid[DGCodeTafsil2.Index, intRow].Value?.ToString().Contains(sstr) ?? false)
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil2.Index, intRow];
                        return;
                    }

                    if (DGrid[dgTafsil2Name.Index, intRow].Value?.ToString().Contains(sstr) ?? false)
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil2.Index, intRow];
                        return;
                    }

                    if (DGrid[DGCodeTafsil3.Index, intRow].Value?.ToString().Contains(sstr) ?? false)
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil3.Index, intRow];
                        return;
                    }

                    if (DGrid[dgTafsil3Name.Index, intRow].Value?.ToString().Contains(sstr) ?? false)
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil3.Index, intRow];
                        return;
                    }

                    if (DGrid[DGCodeTafsil4.Index, intRow].Value?.ToString().Contains(sstr) ?? false)
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil4.Index, intRow];
                        return;
                    }

                    if (DGrid[dgTafsil4Name.Index, intRow].Value?.ToString().Contains(sstr) ?? false)
                    {
                        DGrid.CurrentCell = DGrid[DGCodeTafsil4.Index, intRow];
                        return;
                    }

                    if (DGrid[DGDescription.Index, intRow].Value?.ToString().Contains(sstr) ?? false)
                    {
                        DGrid.CurrentCell = DGrid[DGDescription.Index, intRow];
                        return;
                    }
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Also drives the SaveStatus property.
        /// </summary>
        public void SetSaveStatus(bool status)
        {
            picSave.Enabled = status;
        }

        /// <summary>
        /// Both print buttons are switched together.
        /// </summary>
        public void SetPrintStatus(bool status)
        {
            try
            {
                picPrint.Enabled = status;
                picPrint2.Enabled = status;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void SetRemoveStatus(bool status)
        {
            picRemove.Enabled = status;
        }

        /// <summary>
        /// In the description column this sends Backspace to the focused control, so the key edits
        /// text instead of deleting the row. Anywhere else it acts as a click on picDeleteRow. With
        /// no current cell, the NullReferenceException is logged.
        /// </summary>
        public void DeleteAction()
        {
            try
            {
                if (DGrid.CurrentCell.ColumnIndex == DGDescription.Index)
                {
                    SendKeys.Send("{BackSpace}");
                    return;
                }

                picDeleteRow.PerformClick();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public void SaveAction()
        {
            // With no subscriber nothing happens. The returned task is not awaited.
            OnSaveRequest?.Invoke();
        }

        /// <summary>
        /// Only tafsil columns 2 to 4 change. DGCodeTafsil and the name columns keep their
        /// visibility.
        /// </summary>
        public void SetTafsilVisibe(bool visibe)
        {
            try
            {
                DGCodeTafsil2.Visible = DGCodeTafsil3.Visible = DGCodeTafsil4.Visible = visibe;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// Asks for confirmation first, with the second button as default, and continues only on
        /// Yes. It then clears the list and rebinds without a token. If Sanad is null,
        /// ClearListSanad throws before the null-conditional rebind, and the exception is logged.
        /// </summary>
        private void DeleteAllRows()
        {
            try
            {
                if (MessageBox.Show(GetTranslate("مایل به حذف سطرهای سند هستید ؟"),
                        GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) !=
                    DialogResult.Yes)
                {
                    return;
                }

                Sanad.ClearListSanad(Sysstem);
                sanadDetBusinessBindingSource.DataSource =
                    Sanad?.ListSanad_Det?.ToSortableBindingList();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Moves the selected row one place down while its Ordinal is below the list count. With 4
        /// rows, ordinal 2 becomes 3 and ordinal 4 stays. A null SelectedItem throws, and the
        /// exception is only logged.
        /// </summary>
        private void MoveDown()
        {
            try
            {
                if (SelectedItem.Ordinal < Sanad.ListSanad_Det.Count)
                {
                    SelectedItem.SetOrdinalChange(Sysstem, SelectedItem.Ordinal + 1, true);
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Moves the selected row one place up while its Ordinal is above 1, so a row at ordinal 1
        /// stays where it is.
        /// </summary>
        private void MoveUp()
        {
            try
            {
                if (SelectedItem.Ordinal > 1)
                {
                    SelectedItem.SetOrdinalChange(Sysstem, SelectedItem.Ordinal - 1, true);
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        #endregion
    }
}
