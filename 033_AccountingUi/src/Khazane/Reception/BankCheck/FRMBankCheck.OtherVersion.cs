/*
 * Shows a picker of suggested banks (branch code, account number, bank name) for the form's
 * context. The user can filter the list by typed words, tick rows to delete, and close with OK to
 * hand back the bound current item. Load starts UpdateDataAsync on a background task; it fetches
 * the list into _listData and launches SearchAsync, and every change to the search box launches
 * SearchAsync again. Each search run gets a fresh CancellationTokenSource that cancels the
 * previous run and expires after 60 seconds, and the run posts its result to the UI thread through
 * BeginInvoke. FormClosed triggers Dispose, which cancels the pending search so background work
 * stops with the form.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static AccountingDal.Settings.ApllicationSettings;
using static FormCustom.Utilities;

namespace AccountingUi.Khazane.Reception.BankCheck;

[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
public class FRMBankCheck : CacheBaseForm
{
    /// <summary>
    /// Set at the start of the first Dispose call so repeated calls return early; also read by
    /// IsDisposed so background runs stop as soon as disposal begins.
    /// </summary>
    private bool _isDisposed;

    /// <summary>
    /// Unfiltered result of the last fetch; each search run starts from this and narrows it, so
    /// changing the search text never fetches again.
    /// </summary>
    private IEnumerable<SuggestedBankBusiness> _listData;

    internal BindingSource BankListBindingSource;
    internal ButtonX BTNDelete;
    internal Label LBLSearch;
    internal TextBox TXTSearch;
    internal ButtonX BTNSelect;
    internal PanelEx PanelEx1;
    internal DataGridViewX DGrid;
    private IContainer components;
    /// <summary>
    /// Bound to the item's Ischecked property; HighlightGrid and BTNDelete_Click read these cell
    /// values to find ticked rows.
    /// </summary>
    private DataGridViewCheckBoxColumn DGChecked;
    private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
    private DataGridViewTextBoxColumn accountNoDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn bankNameDataGridViewTextBoxColumn;
    /// <summary>
    /// Hidden column carrying each row's Guid, read by BTNDelete_Click to look up the item to
    /// remove.
    /// </summary>
    private DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn;
    private DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
    private DataGridViewTextBoxColumn contextGuidDataGridViewTextBoxColumn;
    private DataGridViewCheckBoxColumn isDisposedDataGridViewCheckBoxColumn;

    /// <summary>
    /// در صورتی که وضعیت همه راولی ها را می خواهیم را نال و در صورتی که فقط راولی های فعال را می خواهیم را تروو در غیر این صورت فالز
    /// و در صورتی که حذف شده هاراوا می خواهیم فالز
    /// </summary>
    public bool? Status { get; set; } = true;

    /// <summary>
    /// Token source of the newest search run; replacing it cancels the older run, so a stale result
    /// is dropped at its next cancellation check.
    /// </summary>
    private CancellationTokenSource _searchToken = new CancellationTokenSource();

    /// <summary>
    /// Combines both flags because _isDisposed turns true before base.Dispose runs.
    /// </summary>
    public bool IsDisposed => base.IsDisposed || _isDisposed;

    /// <summary>
    /// Last text taken from the search box; it is written on the UI thread and read by SearchAsync
    /// on a worker thread.
    /// </summary>
    public string SearchString { get; private set; }

    /// <summary>
    /// Kept in step with the binding source by CurrentChanged; this is what a caller reads after
    /// the dialog returns OK.
    /// </summary>
    public SuggestedBankBusiness Current { get; private set; }

    public FRMBankCheck(string contextGuid) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            FormClosed += FRMBankCheck_FormClosed;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// خالی کردن متغیرها و در حافظه نگه نداشتن فرم
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            // Cancelling before disposing lets a running search see the request and exit; setting
            // the field to null makes the later ?. calls skip it.
            _searchToken?.Cancel();
            _searchToken?.Dispose();
            _searchToken = null;

            // Unsubscribing keeps a later FormClosed from calling Dispose again.
            FormClosed -= FRMBankCheck_FormClosed;
            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void FRMBankCheck_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }

    /// <summary>
    /// دکمه های کنترل فرم را فعال می کند
    /// </summary>
    public void FRMBankCheck_KeyDown(object sender, KeyEventArgs e)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            else if (e.KeyCode == Keys.Return & !TXTSearch.Focused)
            {
                BTNSelect.PerformClick();
            }
            else if (e.KeyCode == Keys.Delete & !TXTSearch.Focused)
            {
                BTNDelete.PerformClick();
            }
            else if (e.KeyCode is >= Keys.A and <= Keys.Z or Keys.OemSemicolon or >= Keys.D0 and <= Keys.D9
                     || e.KeyCode is >= Keys.NumPad0 and <= Keys.NumPad9 or Keys.OemCloseBrackets or Keys.Oemcomma
                         or Keys.OemOpenBrackets or Keys.OemQuotes or Keys.OemPipe or Keys.Oemtilde)
            {
                // Printable keys (letters, digits, numpad digits and common punctuation) pressed
                // while the grid lacks focus move focus to the search box so typing goes there;
                // when the grid has focus, DGrid_KeyPress handles the key instead.
                if (!DGrid.Focused)
                {
                    TXTSearch.Focus();
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// بار گزاری فرم
    /// </summary>
    public void FRMBankCheck_Load(object sender, EventArgs e)
    {
        try
        {
            DGrid.Font = APPSettings.Font;
            // The fetch runs off the UI thread so the form shows without waiting for it;
            // UpdateDataAsync logs its own exceptions.
            Task.Run(async () => await UpdateDataAsync());
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async Task UpdateDataAsync(System.Threading.CancellationToken token = default)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }

            _listData = await SuggestedBankBusiness.GetAllAsync(contextGuid: ContextGuid, status: Status);

            // Starting a new run cancels any older search, and the 60000 ms delay cancels this run
            // on its own if it is still going after a minute.
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(millisecondsDelay: 60000);
            var seToken = _searchToken.Token;

            _ = Task.Run(() => SearchAsync(seToken));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// جستجوی درون جدول
    /// </summary>
    private async Task SearchAsync(CancellationToken token)
    {
        try
        {
            var filteredList = _listData;

            if (token.IsCancellationRequested || IsDisposed)
            {
                return;
            }

            // The text is split into words on spaces, slashes, brackets, punctuation and line
            // breaks; an empty result leaves filteredList as the full list.
            var searchItems =
                SearchString.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");
            if (searchItems?.Count > 0)
            {
                foreach (var item in searchItems)
                {
                    if (token.IsCancellationRequested || IsDisposed)
                    {
                        return;
                    }

                    if (!string.IsNullOrEmpty(item))
                    {
                        // Each word adds another Where, so a row must match every word, but each
                        // word may match any of the three fields. With "melli 123", a row is kept
                        // when one of its fields matches "melli" and one matches "123". The query
                        // is deferred and is only evaluated when it is enumerated on the UI
                        // thread.
                        filteredList = filteredList?.Where(x => x.ShobeCode.StringComparisons(item) ||
                                                                  x.AccountNo.StringComparisons(item) ||
                                                                  x.BankName.StringComparisons(item));
                    }
                }
            }

            if (token.IsCancellationRequested || IsDisposed)
            {
                return;
            }

            // BeginInvoke needs a window handle, so the run polls every 100 ms until one exists
            // and gives up if it is cancelled or the form is disposed meanwhile.
            while (!IsHandleCreated)
            {
                await Task.Delay(millisecondsDelay: 100);
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }
            }

            if (token.IsCancellationRequested || IsDisposed)
            {
                return;
            }

            BeginInvoke(new Action(() =>
            {
                // Checked again on the UI thread because a newer search or a close may have
                // happened between queueing and running.
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                try
                {
                    // Enumeration of the filter and sorting by bank name both happen here;
                    // replacing DataSource rebinds the grid and moves Current to the new list.
                    BankListBindingSource.DataSource =
                        filteredList?.OrderBy(q => q.BankName).ToSortableBindingList(token);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void BankListBindingSource_CurrentChanged(object sender, EventArgs e)
    {
        try
        {
            // Current becomes null when the bound list is empty.
            Current = (SuggestedBankBusiness)BankListBindingSource.Current;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void HighlightGrid()
    {
        using var monitor = new JaegerMonitor();
        try
        {
            if (DGrid.RowCount == 0)
            {
                return;
            }

            // Setting each row's own back color overrides the grid's alternating LemonChiffon
            // style, so after this runs every row is either light blue (ticked) or white.
            for (var Rows = 0; Rows <= DGrid.RowCount - 1; Rows++)
            {
                if (DGrid[DGChecked.Index, Rows].Value is true)
                {
                    DGrid.Rows[Rows].DefaultCellStyle.BackColor = Color.LightBlue;
                }
                else
                {
                    DGrid.Rows[Rows].DefaultCellStyle.BackColor = Color.White;
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    #region Actions

    public void BTNSelect_Click(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            // The check cell is toggled and highlighting refreshed only for clicks in the check
            // column of a grid that has rows.
            if (e.ColumnIndex != DGChecked.Index || DGrid.RowCount <= 0 || e.RowIndex < 0)
            {
                return;
            }

            // The column is read-only, so ticks are toggled in code: a true value becomes false,
            // and a null or false value becomes true.
            DGrid[DGChecked.Index, e.RowIndex].Value = !(DGrid[DGChecked.Index, e.RowIndex].Value is true);
            HighlightGrid();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public async void BTNDelete_Click(object sender, EventArgs e)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            if (Current.Guid == Guid.Empty)
            {
                return;
            }

            // Button2 as default means that accepting the prompt without choosing answers No.
            if (MessageBox.Show("مایل به حذف موارد انتخاب شده هستید ؟ ", "هشدار", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) ==
                DialogResult.No)
            {
                return;
            }

            // ch records whether any row was ticked, which decides below between removing the
            // ticked rows and removing only the current row.
            var ch = false;

            var selectedBanks = new List<Guid>();
            for (var Counter = 0; Counter <= DGrid.RowCount - 1; Counter++)
            {
                if (DGrid[DGChecked.Index, Counter].Value is true)
                {
                    selectedBanks.Add((Guid)DGrid[guidDataGridViewTextBoxColumn.Index, Counter].Value);
                    ch = true;
                }
            }

            foreach (var bank in selectedBanks)
            {
                // Each ticked Guid is fetched fresh by context and removed one after another, with
                // 10 passed as the user.
                await (await SuggestedBankBusiness.GetAsync(ContextGuid, bank)).RemoveAsync(10);
            }

            // With nothing ticked, only the grid's current row is removed. If two rows are ticked,
            // both are removed and the current row is left alone unless it is one of them.
            if (!ch)
            {
                await (await SuggestedBankBusiness.GetAsync(ContextGuid, (Guid)DGrid[guidDataGridViewTextBoxColumn.Index, DGrid.CurrentRow.Index].Value))
                    .RemoveAsync(user: 10);
            }

            // The list is fetched again in the background, and the grid changes once the new
            // search run posts its result.
            _ = Task.Run(() => UpdateDataAsync());
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

        // Reached after a deletion or a logged exception, but not after the early returns above.
        DGrid.Focus();
    }

    public void TXTSearch_GotFocus(object sender, EventArgs e)
    {
        TXTSearch.BackColor = APPSettings.TXTBackColorFocused;
    }

    public void TXTSearch_LostFocus(object sender, EventArgs e)
    {
        TXTSearch.BackColor = APPSettings.TXTColorLosetFocuse;
    }

    public void TXTSearch_TextChanged(object sender, EventArgs e)
    {
        try
        {
            // Each keystroke cancels the previous run and starts a new one over the cached
            // _listData, without fetching again.
            SearchString = TXTSearch.Text;

            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource(millisecondsDelay: 60000);
            var token = _searchToken.Token;

            _ = Task.Run(() => SearchAsync(token));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void TXTSearch_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Because the form has KeyPreview, FRMBankCheck_KeyDown sees Enter first but skips it
            // while the search box has focus. This handler then moves focus to the grid, so a
            // second Enter selects.
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Return)
            {
                DGrid.Focus();
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public void DGrid_KeyPress(object sender, KeyPressEventArgs e)
    {
        try
        {
            if (e.KeyChar.IsStringOrNumber())
            {
                TXTSearch.Focus();
                // The typed character replaces the search text rather than adding to it, which
                // starts a new search.
                TXTSearch.Text = e.KeyChar.ToString();
                // A value past the text length places the caret after the last character.
                TXTSearch.SelectionStart = 999;
            }
        }
        catch (Exception ex)
        {
            ex.StartLog();
        }
    }

    #endregion Actions

    /// <summary>
    /// Each column's DataPropertyName must match a SuggestedBankBusiness property name; only the
    /// tick, branch code, account number and bank name columns are visible.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    private void InitializeComponent()
    {
        components = new Container();
        var alternatingCellStyle = new DataGridViewCellStyle();
        var defaultCellStyle = new DataGridViewCellStyle();
        var resources = new ComponentResourceManager(typeof(FRMBankCheck));
        DGrid = new DataGridViewX();
        BankListBindingSource = new BindingSource(components);
        BTNDelete = new ButtonX();
        LBLSearch = new Label();
        TXTSearch = new TextBox();
        BTNSelect = new ButtonX();
        PanelEx1 = new PanelEx();
        DGChecked = new DataGridViewCheckBoxColumn();
        dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
        accountNoDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        bankNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        guidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        modifiedDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        statusDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
        contextGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        isDisposedDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
        ((ISupportInitialize)DGrid).BeginInit();
        ((ISupportInitialize)BankListBindingSource).BeginInit();
        PanelEx1.SuspendLayout();
        SuspendLayout();
        // 
        // DGrid
        // 
        DGrid.AllowUserToAddRows = false;
        DGrid.AllowUserToDeleteRows = false;
        DGrid.AllowUserToResizeRows = false;
        alternatingCellStyle.BackColor = Color.LemonChiffon;
        DGrid.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
        DGrid.AutoGenerateColumns = false;
        DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        DGrid.Columns.AddRange(new DataGridViewColumn[]
        {
            DGChecked, dataGridViewTextBoxColumn1, accountNoDataGridViewTextBoxColumn, bankNameDataGridViewTextBoxColumn,
            guidDataGridViewTextBoxColumn, modifiedDataGridViewTextBoxColumn, statusDataGridViewCheckBoxColumn,
            contextGuidDataGridViewTextBoxColumn, isDisposedDataGridViewCheckBoxColumn
        });
        DGrid.DataSource = BankListBindingSource;
        defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        defaultCellStyle.BackColor = SystemColors.Window;
        defaultCellStyle.Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 178);
        defaultCellStyle.ForeColor = SystemColors.ControlText;
        defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
        defaultCellStyle.SelectionForeColor = SystemColors.ControlText;
        defaultCellStyle.WrapMode = DataGridViewTriState.False;
        DGrid.DefaultCellStyle = defaultCellStyle;
        DGrid.GridColor = Color.FromArgb(208, 215, 229);
        DGrid.Location = new Point(110, 40);
        DGrid.MultiSelect = false;
        DGrid.Name = "DGrid";
        DGrid.ReadOnly = true;
        DGrid.RightToLeft = RightToLeft.Yes;
        DGrid.RowHeadersVisible = false;
        DGrid.RowTemplate.Height = 29;
        DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        DGrid.Size = new Size(551, 275);
        DGrid.TabIndex = 3;
        DGrid.CellClick += DGrid_CellClick;
        DGrid.KeyPress += DGrid_KeyPress;
        // 
        // BankListBindingSource
        // 
        BankListBindingSource.DataSource = typeof(SuggestedBankBusiness);
        BankListBindingSource.CurrentChanged += BankListBindingSource_CurrentChanged;
        // 
        // BTNDelete
        // 
        BTNDelete.AccessibleRole = AccessibleRole.PushButton;
        BTNDelete.Image = (Image)resources.GetObject("BTNDelete.Image");
        BTNDelete.ImagePosition = eImagePosition.Right;
        BTNDelete.Location = new Point(12, 40);
        BTNDelete.Name = "BTNDelete";
        BTNDelete.Size = new Size(92, 38);
        BTNDelete.TabIndex = 16;
        BTNDelete.TabStop = false;
        BTNDelete.Text = "حذف        ";
        BTNDelete.Click += BTNDelete_Click;
        // 
        // LBLSearch
        // 
        LBLSearch.AutoSize = true;
        LBLSearch.Location = new Point(610, 15);
        LBLSearch.Name = "LBLSearch";
        LBLSearch.Size = new Size(53, 14);
        LBLSearch.TabIndex = 27;
        LBLSearch.Text = "جستجو :";
        // 
        // TXTSearch
        // 
        TXTSearch.Location = new Point(110, 12);
        TXTSearch.Name = "TXTSearch";
        TXTSearch.Size = new Size(494, 22);
        TXTSearch.TabIndex = 26;
        TXTSearch.TextChanged += TXTSearch_TextChanged;
        TXTSearch.GotFocus += TXTSearch_GotFocus;
        TXTSearch.KeyDown += TXTSearch_KeyDown;
        TXTSearch.LostFocus += TXTSearch_LostFocus;
        // 
        // BTNSelect
        // 
        BTNSelect.AccessibleRole = AccessibleRole.PushButton;
        BTNSelect.Font = new Font("Tahoma", 11.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
        BTNSelect.Location = new Point(12, 84);
        BTNSelect.Name = "BTNSelect";
        BTNSelect.Size = new Size(92, 106);
        BTNSelect.TabIndex = 28;
        BTNSelect.Text = "انتخاب\r\n(Enter)";
        BTNSelect.Click += BTNSelect_Click;
        // 
        // PanelEx1
        // 
        PanelEx1.CanvasColor = SystemColors.Control;
        PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
        PanelEx1.Controls.Add(BTNSelect);
        PanelEx1.Controls.Add(BTNDelete);
        PanelEx1.Controls.Add(LBLSearch);
        PanelEx1.Controls.Add(DGrid);
        PanelEx1.Controls.Add(TXTSearch);
        PanelEx1.DisabledBackColor = Color.Empty;
        PanelEx1.Dock = DockStyle.Fill;
        PanelEx1.Location = new Point(0, 0);
        PanelEx1.Name = "PanelEx1";
        PanelEx1.Size = new Size(675, 326);
        PanelEx1.Style.Alignment = StringAlignment.Center;
        PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
        PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
        PanelEx1.Style.Border = eBorderType.SingleLine;
        PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
        PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
        PanelEx1.Style.GradientAngle = 90;
        PanelEx1.TabIndex = 29;
        // 
        // DGChecked
        // 
        DGChecked.DataPropertyName = "Ischecked";
        DGChecked.HeaderText = "";
        DGChecked.Name = "DGChecked";
        DGChecked.ReadOnly = true;
        DGChecked.Width = 20;
        // 
        // dataGridViewTextBoxColumn1
        // 
        dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        dataGridViewTextBoxColumn1.DataPropertyName = "ShobeCode";
        dataGridViewTextBoxColumn1.HeaderText = "کد شعبه";
        dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
        dataGridViewTextBoxColumn1.ReadOnly = true;
        // 
        // accountNoDataGridViewTextBoxColumn
        // 
        accountNoDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        accountNoDataGridViewTextBoxColumn.DataPropertyName = "AccountNo";
        accountNoDataGridViewTextBoxColumn.HeaderText = "شماره حساب";
        accountNoDataGridViewTextBoxColumn.Name = "accountNoDataGridViewTextBoxColumn";
        accountNoDataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // bankNameDataGridViewTextBoxColumn
        // 
        bankNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        bankNameDataGridViewTextBoxColumn.DataPropertyName = "BankName";
        bankNameDataGridViewTextBoxColumn.HeaderText = "نام بانک";
        bankNameDataGridViewTextBoxColumn.Name = "bankNameDataGridViewTextBoxColumn";
        bankNameDataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // guidDataGridViewTextBoxColumn
        // 
        guidDataGridViewTextBoxColumn.DataPropertyName = "Guid";
        guidDataGridViewTextBoxColumn.HeaderText = "Guid";
        guidDataGridViewTextBoxColumn.Name = "guidDataGridViewTextBoxColumn";
        guidDataGridViewTextBoxColumn.ReadOnly = true;
        guidDataGridViewTextBoxColumn.Visible = false;
        // 
        // modifiedDataGridViewTextBoxColumn
        // 
        modifiedDataGridViewTextBoxColumn.DataPropertyName = "Modified";
        modifiedDataGridViewTextBoxColumn.HeaderText = "Modified";
        modifiedDataGridViewTextBoxColumn.Name = "modifiedDataGridViewTextBoxColumn";
        modifiedDataGridViewTextBoxColumn.ReadOnly = true;
        modifiedDataGridViewTextBoxColumn.Visible = false;
        // 
        // statusDataGridViewCheckBoxColumn
        // 
        statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
        statusDataGridViewCheckBoxColumn.HeaderText = "Status";
        statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
        statusDataGridViewCheckBoxColumn.ReadOnly = true;
        statusDataGridViewCheckBoxColumn.Visible = false;
        // 
        // contextGuidDataGridViewTextBoxColumn
        // 
        contextGuidDataGridViewTextBoxColumn.DataPropertyName = "ContextGuid";
        contextGuidDataGridViewTextBoxColumn.HeaderText = "ContextGuid";
        contextGuidDataGridViewTextBoxColumn.Name = "contextGuidDataGridViewTextBoxColumn";
        contextGuidDataGridViewTextBoxColumn.ReadOnly = true;
        contextGuidDataGridViewTextBoxColumn.Visible = false;
        // 
        // isDisposedDataGridViewCheckBoxColumn
        // 
        isDisposedDataGridViewCheckBoxColumn.DataPropertyName = "IsDisposed";
        isDisposedDataGridViewCheckBoxColumn.HeaderText = "IsDisposed";
        isDisposedDataGridViewCheckBoxColumn.Name = "isDisposedDataGridViewCheckBoxColumn";
        isDisposedDataGridViewCheckBoxColumn.ReadOnly = true;
        isDisposedDataGridViewCheckBoxColumn.Visible = false;
        // 
        // FRMBankCheck
        // 
        AutoScaleDimensions = new SizeF(7F, 14F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(675, 326);
        Controls.Add(PanelEx1);
        Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 178);
        KeyPreview = true;
        MinimizeBox = false;
        Name = "FRMBankCheck";
        RightToLeft = RightToLeft.Yes;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "لیست بانک های صادر کننده چک";
        Load += FRMBankCheck_Load;
        KeyDown += FRMBankCheck_KeyDown;
        ((ISupportInitialize)DGrid).EndInit();
        ((ISupportInitialize)BankListBindingSource).EndInit();
        PanelEx1.ResumeLayout(false);
        PanelEx1.PerformLayout();
        ResumeLayout(false);
    }
}
