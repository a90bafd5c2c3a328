/*
 * Shows notification events of the subscribe-note type from a date range in a grid and lets the
 * user tick rows to mark them as read. OnLoad starts LoadDataAsync under a Waiter. It fetches the
 * events, sorts them newest first into _listData, then calls SearchAsync. SearchAsync filters
 * _listData by the words in the search box into _listForDisplay and binds it to the grid on the UI
 * thread. Clicks on the check column, the Space key and the context-menu items change the ticks.
 * When the form closes, each ticked event is saved with the read status. Each new load or search
 * cancels the one before it through its own CancellationTokenSource.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Settings;

namespace TimeAttendanceUI.Forms.Device;

/// <summary>
/// The buttons, search box, status labels, context menu, ContextGuid and the Search hook used below
/// come from FrmExtList.
/// </summary>
public class FrmEventNotifyList : FrmExtList
{
    /// <summary>
    /// These four menu items are created only by LoadData, which only the select-mode constructor
    /// calls, so they stay null in date-range mode.
    /// </summary>
    private ToolStripMenuItem _selectAllToolStripMenuItem;
    private ToolStripMenuItem _selectAllDetTsmi;
    private ToolStripMenuItem _unSelectAllDetTsmi;
    private ToolStripMenuItem _reverseSelectAllDetTsmi;
    /// <summary>
    /// Holds the full fetched list, the source that searches filter and that EventNotifySelected
    /// and SelectedListEventNotifies look up by Id.
    /// </summary>
    private List<EventArgsNotify> _listData;
    /// <summary>
    /// Holds the filtered list bound to the grid, and the select-all, none and reverse handlers
    /// change its items; it is null until a search has run.
    /// </summary>
    private SortableBindingList<EventArgsNotify> _listForDisplay;
    private CancellationTokenSource _loadDataToken;
    private CancellationTokenSource _searchToken;
    private bool _isDisposed;
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Also true once this form's Dispose has begun, so async continuations in SearchAsync stop
    /// before they touch the form.
    /// </summary>
    public bool IsDisposed => _isDisposed || base.IsDisposed;

    /// <summary>
    /// Both dates are passed to every SelectAllAsync call; the select-mode constructor leaves them
    /// at MinDateM.
    /// </summary>
    private DateTime _date1 = ConstantValues.MinDateM;
    private DateTime _date2 = ConstantValues.MinDateM;
    /// <summary>
    /// Caches translated UI strings keyed by bracketed source text; each label is given a literal
    /// first and is replaced only when this dictionary has its key.
    /// </summary>
    private Dictionary<string, string> trDictionary = new Dictionary<string, string>();

    /// <summary>
    /// Contains no await, so the whole body runs on the thread-pool thread that Task.Run gives it;
    /// errors are logged and not rethrown.
    /// </summary>
    private async Task SetTrDictionaryAsync()
    {
        try
        {
            trDictionary ??= new Dictionary<string, string>();
            // The TryGetValue guard lets the method be called again without Add throwing on a
            // duplicate key.
            if (!trDictionary.TryGetValue("[پیام های سیستم]", out _)) trDictionary.Add("[پیام های سیستم]", PacketParser.Utilities.GetTranslate("[پیام های سیستم]"));
            if (!trDictionary.TryGetValue("[برای انتخاب همه راست کلیک و گزینه انتخاب]", out _)) trDictionary.Add("[برای انتخاب همه راست کلیک و گزینه انتخاب]", PacketParser.Utilities.GetTranslate("[برای انتخاب همه راست کلیک و گزینه انتخاب]"));
            if (!trDictionary.TryGetValue("[انتخاب همه]", out _)) trDictionary.Add("[انتخاب همه]", PacketParser.Utilities.GetTranslate("[انتخاب همه]"));
            if (!trDictionary.TryGetValue("[انتخاب]", out _)) trDictionary.Add("[انتخاب]", PacketParser.Utilities.GetTranslate("[انتخاب]"));
            if (!trDictionary.TryGetValue("[پاک کردن همه]", out _)) trDictionary.Add("[پاک کردن همه]", PacketParser.Utilities.GetTranslate("[پاک کردن همه]"));
            if (!trDictionary.TryGetValue("[معکوس کردن انتخاب ها]", out _)) trDictionary.Add("[معکوس کردن انتخاب ها]", PacketParser.Utilities.GetTranslate("[معکوس کردن انتخاب ها]"));
            if (!trDictionary.TryGetValue("[تعداد رکوردها]", out _)) trDictionary.Add("[تعداد رکوردها]", PacketParser.Utilities.GetTranslate("[تعداد رکوردها]"));
            if (!trDictionary.TryGetValue("[عنوان]", out _)) trDictionary.Add("[عنوان]", PacketParser.Utilities.GetTranslate("[عنوان]"));
            if (!trDictionary.TryGetValue("[شرح]", out _)) trDictionary.Add("[شرح]", PacketParser.Utilities.GetTranslate("[شرح]"));
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Date-range mode hides the hint label and the check column, so rows cannot be ticked here;
    /// the data itself loads later in OnLoad.
    /// </summary>
    public FrmEventNotifyList(string contextGuid, DateTime date1, DateTime date2, Font font) : base(contextGuid)
    {
        // The task is started but not awaited, so the constructor goes on without waiting for the
        // translations.
        Task.Run(async () => await SetTrDictionaryAsync());
        _date1 = date1;
        _date2 = date2;
        InitializeComponent();
        try
        {
            DGrid.Focus();
            DGrid.Font = font;
            Text = "پیام های سیستم";
            if (trDictionary.TryGetValue("[پیام های سیستم]", out var pr))
                Text = pr;
            labelX2.Visible = false;
            DGCheck.Visible = false;
        }
        catch (Exception e)
        {
            WebErrorLog.ErrorLogInstance.StartLog(e);
        }
    }
    /// <summary>
    /// Select mode shows BtnSelect only when pIsSelect is true and builds the context menu through
    /// LoadData; the date range stays at its default.
    /// </summary>
    public FrmEventNotifyList(string contextGuid, bool pIsSelect, Font font) : base(contextGuid)
    {
        Task.Run(async () => await SetTrDictionaryAsync());

        InitializeComponent();
        DGrid.Focus();
        try
        {
            DGrid.Font = font;
            BtnSelect.Visible = pIsSelect;
            Text = "پیام های سیستم";
            if (trDictionary.TryGetValue("[پیام های سیستم]", out var pr))
                Text = pr;
            LoadData();
        }
        catch (Exception e)
        {
            WebErrorLog.ErrorLogInstance.StartLog(e);
        }
    }

    /// <summary>
    /// Sets up the UI only and fetches no data: it disables add, edit and delete, sets the status
    /// texts and adds a submenu to the context menu with select-all, select-none and reverse items.
    /// </summary>
    private void LoadData()
    {
        string data = "";
        try
        {
            // With BtnEdit disabled, BtnEdit_Click returns at once in this mode.
            BtnEdit.Enabled = BtnDelete.Enabled = BtnAdd.Enabled = false;
            StatusLabelMessage.Text = "برای انتخاب همه راست کلیک و گزینه انتخاب";
            if (trDictionary.TryGetValue("[برای انتخاب همه راست کلیک و گزینه انتخاب]", out data))
                StatusLabelMessage.Text = data;
            StatusLabelDel.Text = "";
            StatusLabelModiFy.Text = "";
            StatusLabelIns.Text = "";
            BtnSelect.Text = "انتخاب همه";
            if (trDictionary.TryGetValue("[انتخاب همه]", out data))
                BtnSelect.Text = data;

            _selectAllToolStripMenuItem = new ToolStripMenuItem();
            _selectAllDetTsmi = new ToolStripMenuItem();
            _unSelectAllDetTsmi = new ToolStripMenuItem();
            _reverseSelectAllDetTsmi = new ToolStripMenuItem();

            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { _selectAllToolStripMenuItem });

            _selectAllToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { _selectAllDetTsmi, _unSelectAllDetTsmi, _reverseSelectAllDetTsmi });

            _selectAllToolStripMenuItem.Name = "SelectAllToolStripMenuItem";
            _selectAllToolStripMenuItem.Size = new Size(175, 22);
            _selectAllToolStripMenuItem.Text = "انتخاب";
            if (trDictionary.TryGetValue("[انتخاب]", out data))
                _selectAllToolStripMenuItem.Text = data;
            _selectAllDetTsmi.Name = "SelectAllDetTSMI";
            _selectAllDetTsmi.Size = new Size(176, 22);
            _selectAllDetTsmi.Text = "انتخاب همه";
            if (trDictionary.TryGetValue("[انتخاب همه]", out data))
                _selectAllDetTsmi.Text = data;
            _selectAllDetTsmi.Click += this._selectAllDetTsmi_Click;
            _unSelectAllDetTsmi.Name = "UnSelectAllDetTSMI";
            _unSelectAllDetTsmi.Size = new Size(176, 22);
            _unSelectAllDetTsmi.Text = "انتخاب هیچ کدام";
            if (trDictionary.TryGetValue("[پاک کردن همه]", out data))
                _unSelectAllDetTsmi.Text = data;
            _unSelectAllDetTsmi.Click += this._unSelectAllDetTsmi_Click;
            _reverseSelectAllDetTsmi.Name = "ReverseSelectAllDetTSMI";
            _reverseSelectAllDetTsmi.Size = new Size(176, 22);
            _reverseSelectAllDetTsmi.Text = "معکوس کردن انتخاب";
            if (trDictionary.TryGetValue("[معکوس کردن انتخاب ها]", out data))
                _reverseSelectAllDetTsmi.Text = data;
            _reverseSelectAllDetTsmi.Click += this._reverseSelectAllDetTsmi_Click;
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    
    /// <summary>
    /// Reads the hidden Id column of the current row and returns 0 when the grid is empty or has no
    /// current row. For example, a current row bound to an event with Id 42 gives 42.
    /// </summary>
    public new int ID => DGrid.Rows.Count == 0 || DGrid.CurrentRow == null
        ? 0
        : int.Parse(DGrid[DGID.Index, DGrid.CurrentRow.Index].Value.ToString());

    /// <summary>
    /// Returns an empty event when there is no current row. Otherwise it returns the _listData
    /// entry with the current ID, or null when none matches.
    /// </summary>
    public EventArgsNotify EventNotifySelected
    {
        get
        {
            if (DGrid.RowCount <= 0 || DGrid.CurrentRow == null)
                return new EventArgsNotify(ContextGuid);
            var n = _listData.SingleOrDefault(q => q.Id.Equals(ID));
            return n;
        }

    }
    
    /// <summary>
    /// Walks every grid row and collects the Id of each row whose check cell converts to true; a
    /// null cell value counts as false. Only rows left in the grid by the current filter are seen.
    /// </summary>
    private List<int> ListEventNotifyId
    {
        get
        {
            var lst = new List<int>();

            if (DGrid.RowCount <= 0) return lst;

            for (var i = 0; i < DGrid.RowCount; i++)
            {
                if (Convert.ToBoolean(((DataGridViewCheckBoxCell)DGrid[DGCheck.Index, i]).Value))
                {
                    lst.Add(int.Parse(DGrid[DGID.Index, i].Value.ToString()));
                }
            }
            return lst;
        }
    }

    /// <summary>
    /// Joins _listData with the ticked Ids and keeps the order of _listData.
    /// </summary>
    private List<EventArgsNotify> SelectedListEventNotifies
    {
        get
        {
            var lst = _listData.Join(ListEventNotifyId,
                gl => gl.Id,
                fi => fi,
                (gl, fi) => gl).ToList();
            return lst;
        }
    }


    /// <summary>
    /// Space is marked handled even when the grid lacks focus. It toggles a tick only when the
    /// current cell is outside the check column, because clicks on that column are handled in
    /// DGrid_CellClick.
    /// </summary>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        try
        {
            base.OnKeyDown(e);
            if (e.KeyCode != Keys.Space) return;
            e.Handled = true;
            if (!DGrid.Focused) return;
            if (ID >= 0 && DGrid.CurrentCell.ColumnIndex != DGCheck.Index)
            {
                ChangeValOfDGrid();
            }
        }
        catch (Exception r)
        {
            WebErrorLog.ErrorLogInstance.StartLog(r);
        }
    }

    /// <summary>
    /// The check column is read-only, so a click there toggles the value only through
    /// ChangeValOfDGrid.
    /// </summary>
    private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            if (e.ColumnIndex != DGCheck.Index || ID < 0) return;
            ChangeValOfDGrid();
        }
        catch (Exception r)
        {
            WebErrorLog.ErrorLogInstance.StartLog(r);
        }
    }

    /// <summary>
    /// With full-row selection and MultiSelect off, the first selected row is the current row; the
    /// method flips its check cell.
    /// </summary>
    private void ChangeValOfDGrid()
    {
        try
        {
            if (DGrid.SelectedRows.Count <= 0) return;
            var cell = DGrid.SelectedRows[0].Cells[DGCheck.Index] as DataGridViewCheckBoxCell;
            if (cell != null)
                cell.Value = !Convert.ToBoolean(cell.Value);
        }
        catch (Exception r)
        {
            WebErrorLog.ErrorLogInstance.StartLog(r);
        }
    }

    /// <summary>
    /// Each load replaces _loadDataToken and cancels any earlier load; the Waiter object is given
    /// the running task and is then discarded.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        try
        {

            objDGrid = DGrid;
            base.OnLoad(e);
            Edit_Click += BtnEdit_Click;
            DGrid.DoubleClick += DoubleClickInGrid;
            DGrid.Focus();
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            _ =  new Waiter("بارگذاری داده", this, LoadDataAsync(token));
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Stores the sorted list before checking for cancellation, so a cancelled load still replaces
    /// _listData but does not bind it. Cancellation exceptions are swallowed and any other error is
    /// logged.
    /// </summary>
    private async Task LoadDataAsync(CancellationToken token)
    {
        try
        {
            var lst = await EventArgsNotify.SelectAllAsync(ContextGuid, _date1, _date2, EventNotifyEnumType.SubscribeNote, token);
            _listData = lst.OrderByDescending(or => or.DateM).ToList();
            if (token.IsCancellationRequested) return;
            // Starting a new search token cancels any search still running, so older results
            // cannot be bound after these.
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource();
            var lToken = _searchToken.Token;
            await SearchAsync(lToken);
        }
        catch (OperationCanceledException)
        {
            // Cancelled
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private string _searchString = "";
    /// <summary>
    /// Stores the normalized, trimmed text in _searchString, which SearchAsync reads, and then
    /// starts a new search that cancels the previous one.
    /// </summary>
    protected override void Search()
    {
        try
        {
            _searchString = PacketParser.Text.FixString(TxtSearch.Text).Trim();
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource();
            var token = _searchToken.Token;
            _ = new Waiter("جستجو در لیست", this, SearchAsync(token));
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Fetches data first if nothing is loaded. An empty search shows every item. Otherwise each
    /// word narrows the result further, so "door alarm" keeps only items whose Title or Message
    /// contains "door" and also contains "alarm". The filters are deferred and run inside
    /// ToSortableBindingList.
    /// </summary>
    private async Task SearchAsync(CancellationToken token)
    {
        try
        {
            if (_listData == null)
            {
                var lst = await EventArgsNotify.SelectAllAsync(ContextGuid, _date1, _date2, EventNotifyEnumType.SubscribeNote, token);
                _listData = lst.OrderByDescending(or => or.DateM).ToList();
            }

            _listForDisplay = null;

            if (string.IsNullOrEmpty(_searchString))
            {
                _listForDisplay = _listData?.ToSortableBindingList(token);
            }
            else
            {
                var temp = (IEnumerable<EventArgsNotify>)_listData;
                // Splits on whitespace, slashes, brackets, maths symbols and punctuation,
                // including the Arabic-script question mark and comma.
                var words = PacketParser.Text.SplitString(_searchString, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");

                foreach (string word in words)
                {
                    if (token.IsCancellationRequested)
                        return;
                    temp = temp.Where(p =>
                        p.Title.Contains(word) || p.Message.Contains(word));
                }

                _listForDisplay = temp.ToSortableBindingList(token);


            }

            string countRecordTr = "تعداد ردیف";
            var count = _listForDisplay.Count;
            countRecordTr = PacketParser.Utilities.GetTranslate("[تعداد رکوردها]");
            // BeginInvoke needs a window handle, so this polls every 100 ms until one exists, or
            // gives up if the form is disposed or the search is cancelled.
            while (!IsHandleCreated)
            {
                // Wait until the form's handle is created
                await Task.Delay(100);

                // Check for cancellation or form disposal
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }
            if (IsDisposed || token.IsCancellationRequested)
                return;
            // The binding runs on the UI thread. The token is checked again there because a newer
            // search may have started while this one was queued.
            BeginInvoke(new Action(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    eventArgsNotifyBindingSource.DataSource = _listForDisplay;
                    // N0 adds group separators for the current culture, so 1234 shows as "1,234"
                    // under en-US.
                    LblRowCount.Text = countRecordTr + " : " + count.ToString("N0");
                    if (DGrid.CurrentRow != null)
                        SetLabels(DGrid.CurrentRow.Index);
                    else
                        SetLabels(-1);

                }
                catch (OperationCanceledException)
                {
                    // Cancelled
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                }
            }));

        }
        catch (OperationCanceledException)
        {
            // Cancelled
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    /// <summary>
    /// Resets both label prefixes and then appends the Title and Message of EventNotifySelected.
    /// The index is checked only for being negative; the event shown is always taken from the
    /// current row.
    /// </summary>
    private void SetLabels(int index)
    {
        try
        {
            LblTitle.Text = "عنوان : ";
            lblMessage.Text = "توضیحات : ";
            if (trDictionary.TryGetValue("[عنوان]", out var tr1))
                LblTitle.Text = tr1 + " : ";
            if (trDictionary.TryGetValue("[شرح]", out var tr2))
                lblMessage.Text = tr2 + " : ";
            if (index < 0) return;
            var en = EventNotifySelected;
            lblMessage.Text += en.Message;
            LblTitle.Text += en.Title;

        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Behaves the same as the select-all menu item.
    /// </summary>
    private void BtnSelect_Click1(object sender, EventArgs e)
    {
        _selectAllDetTsmi_Click(sender, e);
    }


    /// <summary>
    /// Flips Check only on the items in the current filtered view. Binding a fresh List copy makes
    /// the grid read the changed values again, after which the binding source no longer holds
    /// _listForDisplay itself.
    /// </summary>
    private void _reverseSelectAllDetTsmi_Click(object sender, EventArgs e)
    {
        try
        {
            foreach (var i in _listForDisplay)
            {
                i.Check = !i.Check;
            }

            eventArgsNotifyBindingSource.DataSource = _listForDisplay.ToList();
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Clears Check on every displayed item and rebinds the grid the same way as the reverse
    /// handler.
    /// </summary>
    private void _unSelectAllDetTsmi_Click(object sender, EventArgs e)
    {
        try
        {
            foreach (var i in _listForDisplay)
            {
                i.Check = false;
            }

            eventArgsNotifyBindingSource.DataSource = _listForDisplay.ToList();
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Sets Check on every displayed item; items hidden by the search filter are left unchanged.
    /// </summary>
    private void _selectAllDetTsmi_Click(object sender, EventArgs e)
    {
        try
        {
            foreach (var i in _listForDisplay)
            {
                i.Check = true;
            }
            eventArgsNotifyBindingSource.DataSource = _listForDisplay.ToList();
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// Opens the editor for the current event and reloads only when it returns OK. Unlike
    /// LoadDataAsync, the reloaded list is stored in the order SelectAllAsync returns it, and
    /// Search then filters it again.
    /// </summary>
    private async void BtnEdit_Click(object sender, EventArgs e)
    {
        if (!BtnEdit.Visible || !BtnEdit.Enabled) return;
        DGrid.Focus();
        try
        {
            // An ID of 0 means no row is selected, so there is nothing to edit.
            if (ID <= 0) return;
            var frm = new FrmEventNotify(ContextGuid, ID);
            if (await frm.ShowAsync(this) != DialogResult.OK) return;
            _loadDataToken?.Cancel();
            _loadDataToken = new CancellationTokenSource();
            var token = _loadDataToken.Token;
            _listData = await EventArgsNotify.SelectAllAsync(ContextGuid, _date1, _date2, EventNotifyEnumType.SubscribeNote, token);

            Search();
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    private async void FrmEventNotifyList_FormClosed(object sender, FormClosedEventArgs e)
    {
        try
        {
            // The ticked events are read from the grid cells as the form closes and saved one
            // after another. Because the handler is async void, the saves go on after the close.
            foreach (var i in SelectedListEventNotifies)
            {
                i.StatusNotify = EventNotifyEnumType.ReadNote;
                // Each save replaces the load token and cancels the previous one. The save itself
                // runs without a token, so Dispose does not stop it.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = CancellationToken.None;
                await i.SaveAsync(token);
            }
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }

    /// <summary>
    /// The _isDisposed flag makes a second call do nothing, base.Dispose included. Cancelling both
    /// tokens stops any pending load or search from binding, and errors here are logged.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed) return;
            _isDisposed = true;
            _loadDataToken?.Cancel();
            _loadDataToken?.Dispose();
            _loadDataToken = null;
            _searchToken?.Cancel();
            _searchToken?.Dispose();
            _searchToken = null;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    /// <summary>
    /// AutoGenerateColumns is off, so the grid shows only the seven columns added here, each bound
    /// through DataPropertyName to an EventArgsNotify property. The Id and Title columns are
    /// hidden, the grid is read-only with single full-row selection, and FormClosed is wired to the
    /// save-as-read handler.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
        DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
        DGID = new System.Windows.Forms.DataGridViewTextBoxColumn();
        titleDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        DGCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
        DgDateSh = new System.Windows.Forms.DataGridViewTextBoxColumn();
        DgDateM = new System.Windows.Forms.DataGridViewTextBoxColumn();
        DGDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
        messageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        eventArgsNotifyBindingSource = new BindingSource(this.components);
        LblRowCount = new DevComponents.DotNetBar.LabelX();
        LblTitle = new DevComponents.DotNetBar.LabelX();
        lblMessage = new DevComponents.DotNetBar.LabelX();
        labelX2 = new DevComponents.DotNetBar.LabelX();
        PanelEx1.SuspendLayout();
        GroupPanel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)DGrid).BeginInit();
        ((System.ComponentModel.ISupportInitialize)eventArgsNotifyBindingSource).BeginInit();
        SuspendLayout();
        // 
        // PanelEx1
        // 
        PanelEx1.Controls.Add(lblMessage);
        PanelEx1.Controls.Add(LblTitle);
        PanelEx1.Controls.Add(labelX2);
        PanelEx1.Controls.Add(LblRowCount);
        PanelEx1.Controls.Add(DGrid);
        PanelEx1.Size = new System.Drawing.Size(784, 561);
        PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
        PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        PanelEx1.Style.GradientAngle = 90;
        PanelEx1.Controls.SetChildIndex(BtnOther, 0);
        PanelEx1.Controls.SetChildIndex(GroupPanel1, 0);
        PanelEx1.Controls.SetChildIndex(BtnEdit, 0);
        PanelEx1.Controls.SetChildIndex(BtnAdd, 0);
        PanelEx1.Controls.SetChildIndex(BtnDelete, 0);
        PanelEx1.Controls.SetChildIndex(BtnSelect, 0);
        PanelEx1.Controls.SetChildIndex(DGrid, 0);
        PanelEx1.Controls.SetChildIndex(LblRowCount, 0);
        PanelEx1.Controls.SetChildIndex(labelX2, 0);
        PanelEx1.Controls.SetChildIndex(LblTitle, 0);
        PanelEx1.Controls.SetChildIndex(lblMessage, 0);
        // 
        // GroupPanel1
        // 
        GroupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        GroupPanel1.Style.BackColorGradientAngle = 90;
        GroupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        GroupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
        GroupPanel1.Style.BorderBottomWidth = 1;
        GroupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        GroupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
        GroupPanel1.Style.BorderLeftWidth = 1;
        GroupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
        GroupPanel1.Style.BorderRightWidth = 1;
        GroupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
        GroupPanel1.Style.BorderTopWidth = 1;
        GroupPanel1.Style.CornerDiameter = 4;
        GroupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
        GroupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
        GroupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        GroupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
        GroupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        GroupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        // 
        // LabelX1
        // 
        LabelX1.Location = new System.Drawing.Point(676, 3);
        LabelX1.Text = "[جستجو] :";
        // 
        // TxtSearch
        // 
        // 
        // 
        // 
        TxtSearch.Border.Class = "TextBoxBorder";
        TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        TxtSearch.Size = new System.Drawing.Size(664, 21);
        // 
        // BtnSelect
        // 
        BtnSelect.Text = "[انتخاب] (Enter)";
        BtnSelect.Click += BtnSelect_Click1;
        // 
        // DGrid
        // 
        DGrid.AllowUserToAddRows = false;
        DGrid.AllowUserToDeleteRows = false;
        DGrid.AllowUserToResizeRows = false;
        dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
        DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
        DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        DGrid.AutoGenerateColumns = false;
        DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        DGrid.Columns.AddRange(new DataGridViewColumn[] {
            DGID,
            titleDataGridViewTextBoxColumn,
            DGCheck,
            DgDateSh,
            DgDateM,
            DGDesc,
            messageDataGridViewTextBoxColumn});
        DGrid.DataSource = eventArgsNotifyBindingSource;
        dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
        dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
        dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
        dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
        DGrid.DefaultCellStyle = dataGridViewCellStyle2;
        DGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
        DGrid.Location = new System.Drawing.Point(147, 78);
        DGrid.MultiSelect = false;
        DGrid.Name = "DGrid";
        DGrid.ReadOnly = true;
        DGrid.RowHeadersVisible = false;
        DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        DGrid.Size = new System.Drawing.Size(624, 400);
        DGrid.TabIndex = 0;
        DGrid.CellClick += DGrid_CellClick;
        // 
        // DGID
        // 
        DGID.DataPropertyName = "Id";
        DGID.HeaderText = "Id";
        DGID.Name = "DGID";
        DGID.ReadOnly = true;
        DGID.Visible = false;
        // 
        // titleDataGridViewTextBoxColumn
        // 
        titleDataGridViewTextBoxColumn.DataPropertyName = "Title";
        titleDataGridViewTextBoxColumn.HeaderText = "Title";
        titleDataGridViewTextBoxColumn.Name = "titleDataGridViewTextBoxColumn";
        titleDataGridViewTextBoxColumn.ReadOnly = true;
        titleDataGridViewTextBoxColumn.Visible = false;
        // 
        // DGCheck
        // 
        DGCheck.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        DGCheck.DataPropertyName = "Check";
        DGCheck.HeaderText = "";
        DGCheck.MinimumWidth = 20;
        DGCheck.Name = "DGCheck";
        DGCheck.ReadOnly = true;
        DGCheck.Resizable = System.Windows.Forms.DataGridViewTriState.True;
        DGCheck.Width = 20;
        // 
        // DgDateSh
        // 
        DgDateSh.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        DgDateSh.DataPropertyName = "DateSh";
        DgDateSh.HeaderText = "[تاریخ]";
        DgDateSh.MinimumWidth = 50;
        DgDateSh.Name = "DgDateSh";
        DgDateSh.ReadOnly = true;
        DgDateSh.Width = 69;
        // 
        // DgDateM
        // 
        DgDateM.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        DgDateM.DataPropertyName = "DateM";
        dataGridViewCellStyle3.Format = "HH:mm";
        dataGridViewCellStyle3.NullValue = null;
        DgDateM.DefaultCellStyle = dataGridViewCellStyle3;
        DgDateM.HeaderText = "[زمان]";
        DgDateM.MinimumWidth = 50;
        DgDateM.Name = "DgDateM";
        DgDateM.ReadOnly = true;
        DgDateM.Width = 70;
        // 
        // DGDesc
        // 
        DGDesc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        DGDesc.DataPropertyName = "NotificationEnumDesc";
        DGDesc.HeaderText = "[عنوان]";
        DGDesc.MinimumWidth = 150;
        DGDesc.Name = "DGDesc";
        DGDesc.ReadOnly = true;
        // 
        // messageDataGridViewTextBoxColumn
        // 
        messageDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        messageDataGridViewTextBoxColumn.DataPropertyName = "Message";
        messageDataGridViewTextBoxColumn.HeaderText = "[شرح]";
        messageDataGridViewTextBoxColumn.MinimumWidth = 150;
        messageDataGridViewTextBoxColumn.Name = "messageDataGridViewTextBoxColumn";
        messageDataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // eventArgsNotifyBindingSource
        // 
        eventArgsNotifyBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.Device.EventArgsNotify);
        // 
        // LblRowCount
        // 
        LblRowCount.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        // 
        // 
        // 
        LblRowCount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        LblRowCount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
        LblRowCount.Location = new System.Drawing.Point(12, 455);
        LblRowCount.Name = "LblRowCount";
        LblRowCount.Size = new System.Drawing.Size(127, 23);
        LblRowCount.TabIndex = 25;
        LblRowCount.Text = "labelX2";
        // 
        // LblTitle
        // 
        LblTitle.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        // 
        // 
        // 
        LblTitle.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        LblTitle.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.eventArgsNotifyBindingSource, "Title", true));
        LblTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
        LblTitle.Location = new System.Drawing.Point(147, 484);
        LblTitle.Name = "LblTitle";
        LblTitle.Size = new System.Drawing.Size(624, 23);
        LblTitle.TabIndex = 26;
        LblTitle.Text = "labelX2";
        // 
        // lblMessage
        // 
        lblMessage.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        // 
        // 
        // 
        lblMessage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        lblMessage.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.eventArgsNotifyBindingSource, "Message", true));
        lblMessage.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
        lblMessage.Location = new System.Drawing.Point(147, 513);
        lblMessage.Name = "lblMessage";
        lblMessage.Size = new System.Drawing.Size(624, 23);
        lblMessage.TabIndex = 27;
        lblMessage.Text = "labelX2";
        // 
        // labelX2
        // 
        labelX2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        // 
        // 
        // 
        labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        labelX2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
        labelX2.ForeColor = System.Drawing.Color.Brown;
        labelX2.Location = new System.Drawing.Point(13, 233);
        labelX2.Name = "labelX2";
        labelX2.Size = new System.Drawing.Size(127, 68);
        labelX2.TabIndex = 25;
        labelX2.Text = "با تیک زدن ردیــف ها این اطلاع ها تبدیل به خوانده شــده مـیـشــود و دیــگر نمایش داده نخواهد شد";
        labelX2.TextLineAlignment = System.Drawing.StringAlignment.Near;
        labelX2.WordWrap = true;
        // 
        // FrmEventNotifyList
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(784, 561);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "FrmEventNotifyList";
        Text = "لیست مراکز خدمت*";
        FormClosed += FrmEventNotifyList_FormClosed;
        Controls.SetChildIndex(PanelEx1, 0);
        PanelEx1.ResumeLayout(false);
        PanelEx1.PerformLayout();
        GroupPanel1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
        ((System.ComponentModel.ISupportInitialize)eventArgsNotifyBindingSource).EndInit();
        ResumeLayout(false);

    }


    internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
    private DevComponents.DotNetBar.LabelX LblRowCount;
    private BindingSource eventArgsNotifyBindingSource;
    private DevComponents.DotNetBar.LabelX lblMessage;
    private DevComponents.DotNetBar.LabelX LblTitle;
    private DevComponents.DotNetBar.LabelX labelX2;
    /// <summary>
    /// Hidden column whose values feed ID and ListEventNotifyId.
    /// </summary>
    private DataGridViewTextBoxColumn DGID;
    private DataGridViewTextBoxColumn titleDataGridViewTextBoxColumn;
    /// <summary>
    /// Bound to the Check property; its Index locates the tick cells in key, click and scan
    /// handling.
    /// </summary>
    private DataGridViewCheckBoxColumn DGCheck;
    private DataGridViewTextBoxColumn DgDateSh;
    private DataGridViewTextBoxColumn DgDateM;
    private DataGridViewTextBoxColumn DGDesc;
    private DataGridViewTextBoxColumn messageDataGridViewTextBoxColumn;
}
