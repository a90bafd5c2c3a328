/*
 * Shows salary account records (FishHesab) of one numeric type in a bound grid, with in-memory
 * search, add, edit, soft delete and an optional picking mode. The constructor chooses the mode
 * and type, starts filling the translation dictionary on a background task, then starts
 * LoadDataAsync without awaiting it. LoadDataAsync binds _lstFishHesab through
 * fishHesabBindingSource, whose CurrentChanged handler keeps SelectedHesab on the current row.
 * Edit, delete, select and the key shortcuts all act on SelectedHesab. The results are exposed
 * through SelectedHesab and SelectedItems after the form closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Utility.FarsiMessageBox;

namespace TimeAttendanceUI.Salary.Forms.Codeing;

public class FrmHesabList : BaseForm
{
    private Font _font;
    /// <summary>
    /// Holds every row loaded for the current _type. Search filters this list in memory and only
    /// queries the database again when the list is null or empty.
    /// </summary>
    private List<FishHesab> _lstFishHesab = [];
    /// <summary>
    /// Holds the rows that the last search left visible. It is a separate list, so filtering never
    /// shrinks _lstFishHesab.
    /// </summary>
    private List<FishHesab> _dGridListsForDisplay = [];
    /// <summary>
    /// Sets the account group passed to SelectRowsByTypeAsync. GetDescOfType maps 1, 2 and 3 to
    /// titles. It stays -1 only until the constructor assigns it.
    /// </summary>
    private short _type = -1;
    /// <summary>
    /// Set to 1 only when a typeForm is passed. LoadDataAsync then keeps only rows with Id of 1000
    /// or more.
    /// </summary>
    private short _showBaseAccounting = -1;
    /// <summary>
    /// Set by Dispose so a second Dispose call returns at once. It is also read by IsDisposed.
    /// </summary>
    private bool _isDisposed;
    private CancellationTokenSource? _searchToken;
    private CancellationTokenSource? _loadDataToken;
    public FrmHesabList(string contextGuid, Font font, short typeForm = -1, string pstr = "") : base(contextGuid, null)
    {
        try
        {
            _font = font;

            // پیش‌لودی دیکشنری ترجمه
            Task.Run(SetTrDictionaryAsync);

            // With no typeForm the form is in browsing mode. It starts on type 1, with the
            // category buttons shown and no check column.
            if (typeForm == -1)
            {
                _type = 1;
            }

            InitializeComponent();

            panelKol.Visible = true;
            DGCheck.Visible = false;
            BTNSelect.Visible = false;

            // A typeForm switches to picking mode. The category panel is hidden, the check column
            // and select button are shown, and rows under Id 1000 are filtered out on load.
            if (typeForm != -1)
            {
                _type = typeForm;
                _showBaseAccounting = 1;
                panelKol.Visible = false;
                DGCheck.Visible = true;
                BTNSelect.Visible = true;
            }

            // pstr is parsed as the Id of the row to preselect. A non-numeric value makes
            // int.Parse throw, and the catch below only logs it. With the check column hidden,
            // SelectedItems returns the current row's Id.
            if (!string.IsNullOrEmpty(pstr))
            {
                // The task is discarded, so the constructor goes on before data arrives.
                // LoadDataAsync sets Text too, and whichever assignment runs last decides the
                // title.
                _ = LoadDataAsync(int.Parse(pstr));
                panelKol.Visible = false;
                DGCheck.Visible = false;
                BTNSelect.Visible = true;
            }
            else
            {
                _ = LoadDataAsync();
            }

            TxtSearch.Focus();
            Text = "لیست حساب ها";
            if (trDictionary.TryGetValue("[لیست حساب ها]", out var tr))
                Text = tr;
        }
        catch (Exception exception)
        {
            // Failures are logged only, and the constructor still returns the form.
            exception.StartLog("", ".ctor");
        }
    }
    /// <summary>
    /// واکشی داده‌ها
    /// </summary>
    private async Task LoadDataAsync(int id = 0, CancellationToken token = default)
    {
        try
        {
            // Replaces the whole list on every call. The id parameter names the row to reselect.
            // The default 0 matches only a row whose Id is 0.
            _lstFishHesab = await FishHesab.SelectRowsByTypeAsync(ContextGuid, _type, token);
            if (_showBaseAccounting == 1)
            {
                // This uses the same 1000 threshold below which BTNDelete refuses to delete.
                _lstFishHesab = _lstFishHesab.Where(q => q.Id >= 1000).ToList();
            }
            // Rebinding to the full list drops any search filter that was showing.
            fishHesabBindingSource.DataSource = _lstFishHesab;
            // FindIndex gives -1 when no row has the id, and the range check below then skips
            // selection. For example, id 1005 found at index 3 moves Position to 3 and highlights
            // grid row 3.
            var active = _lstFishHesab.FindIndex(q => q.Id == id);
            DGrid.Focus();

            DGrid.Font = _font;
            // This shows the count of all loaded rows. SearchAsync later writes the filtered count
            // as a bare N0 number without the caption.
            LblRowCount.Text = @"تعداد رکوردها : " + _lstFishHesab.Count;
            if (trDictionary.TryGetValue("[تعداد رکوردها]", out var tr))
            {
                LblRowCount.Text = tr + ":" + _lstFishHesab.Count;
            }

            var viewType = GetDescOfType();
            Text = viewType;

            // The check guards against a grid that has not yet produced as many rows as the list.
            if (active >= 0 && active < DGrid.Rows.Count)
            {
                fishHesabBindingSource.Position = active;
                DGrid.Rows[active].Selected = true;
            }
        }
        catch (Exception exception)
        {
            exception.StartLog();
        }
    }

    /// <summary>
    /// Also reports true once Dispose has started, even before the base form finishes disposing.
    /// </summary>
    public bool IsDisposed => _isDisposed || base.IsDisposed;
    /// <summary>
    /// حساب انتخاب شده
    /// </summary>
    public FishHesab SelectedHesab { get; private set; }
    /// <summary>
    /// آیتم‌های انتخاب شده در فرم به صورت فرمت مشخص
    /// </summary>
    public string SelectedItems
    {
        get
        {
            var sItems = "";
            try
            {
                // Tracks whether any row is checked. For example, checked rows with Ids 1001 and
                // 1004 give "1001;1004". With none checked, the result is the current row's Id, or
                // an empty string when there is no current row.
                var b = false;
                if (DGrid.RowCount == 0)
                {
                    return "";
                }

                for (var i = 0; i < DGrid.RowCount; i++)
                {
                    // A null cell value converts to false, so rows never toggled count as
                    // unchecked.
                    if (Convert.ToBoolean(DGrid[DGCheck.Index, i].Value))
                    {
                        b = true;
                        // Adds the separator only once at least one Id is already in the string,
                        // so no leading ";" appears.
                        if (sItems.Trim() != "")
                        {
                            sItems += ";";
                        }

                        sItems += DGrid[DGID.Index, i].Value.ToString();
                    }
                }

                if (b)
                {
                    return sItems;
                }

                if (DGrid.CurrentRow != null)
                {
                    sItems = DGrid[DGID.Index, DGrid.CurrentRow.Index].Value.ToString();
                }
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }

            return sItems;
        }
    }
    /// <summary>
    /// تعیین شرح نوع
    /// </summary>
    /// <returns>شرح نوع</returns>
    private string GetDescOfType()
    {
        var result = "";

        try
        {
            // Any value other than 1, 2 or 3 returns an empty string, which LoadDataAsync then
            // writes as the window title.
            switch (_type)
            {
                case 1:
                    result = "لیست مزایای ثابت";
                    if (trDictionary.TryGetValue("[لیست مزایای ثابت]", out var tr))
                        result = tr;
                    break;
                case 2:
                    result = "لیست کسورات ثابت";
                    if (trDictionary.TryGetValue("[لیست کسورات ثابت]", out tr))
                        result = tr;
                    break;
                case 3:
                    result = "لیست سایر حساب ها";
                    if (trDictionary.TryGetValue("[لیست سایر حساب ها]", out tr))
                        result = tr;
                    break;
            }
        }
        catch (Exception exception)
        {
            exception.StartLog();
        }

        return result;
    }
    /// <summary>
    /// جستجوی داده‌ها
    /// </summary>
    private async void TxtSearch_TextChanged(object sender, EventArgs e)
    {
        try
        {
            // نگه داشتن و ابطال نمودن جستجوی قبلی
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource();

            // انتظار برای اتمام جستجوی انجام شده
            await SearchAsync(_searchToken.Token);
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }
    /// <summary>
    /// جستجو و نمایش
    /// </summary>
    private async Task SearchAsync(CancellationToken token)
    {
        try
        {
            // Reloads from the database only when nothing is cached. It does not apply the Id 1000
            // filter that LoadDataAsync uses.
            if (_lstFishHesab == null || _lstFishHesab.Count <= 0)
            {
                _lstFishHesab = await FishHesab.SelectRowsByTypeAsync(ContextGuid, _type, token);
            }
            // The text is normalised with PacketParser.Text.FixString and trimmed. Whitespace-only
            // input therefore restores the full list.
            var s = PacketParser.Text.FixString(TxtSearch.Text).Trim();
            if (s == "")
            {
                _dGridListsForDisplay = _lstFishHesab;
                fishHesabBindingSource.DataSource = _lstFishHesab;
                LblRowCount.Text = _lstFishHesab.Count.ToString("N0");
                return;
            }
            // Each space-separated term narrows the previous result, so all terms must match. For
            // "10 2", rows whose moein code, tafsil code or name contains "10" are kept, then only
            // those that also contain "2". Contains here is case-sensitive.
            var items = s.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            _dGridListsForDisplay =
                _lstFishHesab.Select(e1 => e1).ToList();
            foreach (var item in items)
            {
                _dGridListsForDisplay = _dGridListsForDisplay.Where(
                        e1 => e1.CodeMoein.ToString().Contains(item) || e1.CodeTafsil.ToString().Contains(item) ||
                              e1.Name.Contains(item)).ToList();
            }

            fishHesabBindingSource.DataSource = _dGridListsForDisplay;
            LblRowCount.Text = _dGridListsForDisplay.Count.ToString("N0");
        }
        catch (Exception exception)
        {
            exception.StartLog();
        }
    }
    /// <summary>
    /// تغییر مقدار کادر انتخاب
    /// </summary>
    private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        try
        {
            // A row index of -1 means a header click.
            if (e.RowIndex < 0)
            {
                return;
            }

            // Toggles only in the check column and only while a row is current. The column is
            // read-only, so its value changes only through code like this.
            if (e.ColumnIndex != DGCheck.Index || SelectedHesab == null)
            {
                return;
            }

            var checkBoxCell = DGrid.CurrentCell as DataGridViewCheckBoxCell;
            if (checkBoxCell != null)
            {
                checkBoxCell.Value = !Convert.ToBoolean(checkBoxCell.Value);
            }
        }
        catch (Exception exception)
        {
            exception.StartLog();
        }
    }
    /// <summary>
    /// کلیدهای فرم
    /// </summary>
    private void FRMHesabList_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // Insert, F7 and Delete go through PerformClick, so the button handlers' Visible and
            // Enabled checks apply to the shortcuts too.
            switch (e.KeyCode)
            {
                case Keys.Insert:
                    e.Handled = true;
                    BTNADD.PerformClick();
                    break;

                case Keys.F7:
                    e.Handled = true;
                    BTNEdit.PerformClick();
                    break;

                case Keys.Delete:
                    e.Handled = true;
                    BTNDelete.PerformClick();
                    break;

                case Keys.Escape:
                    e.Handled = true;
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;

                case Keys.Down:
                    if (TxtSearch.Focused)
                    {
                        DGrid.Focus();
                    }

                    break;

                // Enter picks a row in picking mode and edits it otherwise, matching
                // DGrid_DoubleClick.
                case Keys.Enter:
                    if (DGrid.Focused)
                    {
                        if (BTNSelect.Visible)
                        {
                            BTNSelect.PerformClick();
                            e.Handled = true;
                        }
                        else
                        {
                            BTNEdit.PerformClick();
                            e.Handled = true;
                        }
                    }

                    break;
                case Keys.Space:
                    // Space toggles the check cell of the selected row from any other column. A
                    // click on the check column itself is handled by DGrid_CellClick.
                    // SelectedRows[0] is the single selected row, since the grid uses
                    // FullRowSelect without MultiSelect.
                    if (DGrid.Focused && SelectedHesab != null && DGrid.CurrentCell.ColumnIndex != DGCheck.Index)
                    {
                        e.Handled = true;
                        var cell = DGrid.SelectedRows[0].Cells[DGCheck.Index] as DataGridViewCheckBoxCell;
                        if (cell != null)
                            cell.Value = !Convert.ToBoolean(cell.Value);
                    }

                    break;
            }
        }
        catch (Exception exception)
        {
            exception.StartLog();
        }
    }
    /// <summary>
    /// دابل کلیک روی جدول
    /// </summary>
    private void DGrid_DoubleClick(object sender, EventArgs e)
    {
        try
        {
            if (BTNSelect.Visible)
            {
                BTNSelect.PerformClick();
            }
            else
            {
                BTNEdit.PerformClick();
            }
        }
        catch (Exception exception)
        {
            exception.StartLog();
        }
    }

    private async void BtnMazaya_Click(object sender, EventArgs e)
    {
        try
        {
            // Must be set before LoadDataAsync, which reads _type for both the query and the
            // title. BtnKosor uses 2 and BtnSayer uses 3.
            _type = 1;
            await LoadDataAsync();
        }
        catch (Exception exception)
        {
            exception.StartLog();
        }
    }

    private async void BtnKosor_Click(object sender, EventArgs e)
    {
        try
        {
            _type = 2;
            await LoadDataAsync();
        }
        catch (Exception exception)
        {
            exception.StartLog();
        }
    }

    private async void BtnSayer_Click(object sender, EventArgs e)
    {
        try
        {
            _type = 3;
            await LoadDataAsync();
        }
        catch (Exception exception)
        {
            exception.StartLog();
        }
    }

    private void BTNSelect_Click(object sender, EventArgs e)
    {
        try
        {
            // With no rows the form stays open, so OK always comes with at least one row shown.
            if (DGrid.RowCount <= 0)
            {
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception exception)
        {
            exception.StartLog();
        }
    }

    /// <summary>
    /// دکمه جدید را فشار داد
    /// </summary>
    private async void BTNADD_Click(object sender, EventArgs e)
    {
        try
        {
            DGrid.Focus();
            // These checks stop the Insert shortcut from adding while the button is hidden or
            // disabled. In the designer layout, BTNSelect overlaps BTNADD, BTNEdit and BTNDelete.
            if (BTNADD.Visible == false)
            {
                return;
            }

            if (BTNADD.Enabled == false)
            {
                return;
            }

            // Prefills the new record with the current type, the value from MaxCodeMoeinAsync and
            // the next tafsil code, all before the editor opens.
            var hesab = new FishHesab(ContextGuid)
            {
                Type = _type,
                CodeMoein = await FishHesab.MaxCodeMoeinAsync(ContextGuid, _type),
                CodeTafsil = await FishHesab.NextCodeTafsilAsync(ContextGuid, _type)
            };

            var frmHesab = new FrmHesab(ContextGuid, hesab);
            // Reloads only when the editor returns OK. A cancelled add leaves the grid unchanged.
            if (await frmHesab.ShowAsync(this) == DialogResult.OK)
            {
                await LoadDataAsync();
            }
        }
        catch (Exception exception)
        {
            exception.StartLog();
        }
    }

    /// <summary>
    /// دکمه ویرایش را فشار داد
    /// </summary>
    private async void BTNEdit_Click(object sender, EventArgs e)
    {
        try
        {
            if (BTNEdit.Visible == false)
            {
                return;
            }

            if (BTNEdit.Enabled == false)
            {
                return;
            }

            DGrid.Focus();
            if (SelectedHesab == null)
            {
                return;
            }

            // Passes the bound instance itself, so the editor works on the same object that the
            // grid row shows.
            var q = new FrmHesab(ContextGuid, SelectedHesab);
            if (await q.ShowAsync(this) == DialogResult.OK)
            {
                await LoadDataAsync();
            }
        }
        catch (Exception exception)
        {
            exception.StartLog();
        }
    }

    /// <summary>
    /// دکمه حذف را فشار داد
    /// </summary>
    private async void BTNDelete_Click(object sender, EventArgs e)
    {
        try
        {
            if (BTNDelete.Visible == false)
            {
                return;
            }

            if (BTNDelete.Enabled == false)
            {
                return;
            }

            DGrid.Focus();
            if (SelectedHesab == null)
            {
                return;
            }

            // Records with Id below 1000 cannot be deleted and get an error message instead.
            if (SelectedHesab.Id < 1000)
            {
                TimeAttendanceDAL.Utility.Utility.MessageBoxShowError("[شما مجاز به حذف این رکورد نمی باشید]", ContextGuid);
                return;
            }

            trDictionary.TryGetValue("[برای حذف کردن مطمئن هستید؟]", out var tr);
            trDictionary.TryGetValue("[هشدار]", out var tr2);
            // Button2, the No choice, is the default, so pressing Enter in the dialog does not
            // delete.
            if (FMessageBox.Show(tr, tr2, FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Question, FMessageBox.FMessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }

            // Deletes by clearing St and saving the record rather than removing it, then reloads
            // the list.
            SelectedHesab.St = false;
            await SelectedHesab.SaveAsync();
            await LoadDataAsync();
        }
        catch (Exception exception)
        {
            exception.StartLog();
        }
    }
    /// <summary>
    /// تغییر مکان نما در واکشی
    /// </summary>
    private void fishHesabBindingSource_CurrentChanged(object sender, EventArgs e)
    {
        // Current is null when the bound list is empty, which leaves SelectedHesab null. Edit,
        // delete and the check toggles then do nothing.
        SelectedHesab = (FishHesab)fishHesabBindingSource.Current;
    }
    /// <summary>
    /// تخلیه
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        try
        {
            // Returns early on repeated calls. Both token sources are cancelled and disposed
            // before the components and base form.
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            _searchToken?.Cancel();
            _searchToken?.Dispose();
            _searchToken = null;

            _loadDataToken?.Cancel();
            _loadDataToken?.Dispose();
            _loadDataToken = null;

            components?.Dispose();

            base.Dispose(disposing);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    /// <summary>
    /// دیکشنری متون ترجمه
    /// </summary>
    private Dictionary<string, string> trDictionary = [];
    /// <summary>
    /// واکشی متن ترجمه به صورت ترد و به طور همزمان
    /// </summary>
    private async Task SetTrDictionaryAsync()
    {
        try
        {
            // Each key is added only when absent, since Dictionary.Add throws on a duplicate key.
            // Every value comes from GetTranslate.
            trDictionary ??= [];

            if (!trDictionary.TryGetValue("[لیست حساب ها]", out _))
                trDictionary.Add("[لیست حساب ها]", "[لیست حساب ها]".GetTranslate());

            if (!trDictionary.TryGetValue("[تعداد رکوردها]", out _))
                trDictionary.Add("[تعداد رکوردها]", "[تعداد رکوردها]".GetTranslate());

            if (!trDictionary.TryGetValue("[لیست مزایای ثابت]", out _))
                trDictionary.Add("[لیست مزایای ثابت]", "[لیست مزایای ثابت]".GetTranslate());

            if (!trDictionary.TryGetValue("[لیست کسورات ثابت]", out _))
                trDictionary.Add("[لیست کسورات ثابت]", "[لیست کسورات ثابت]".GetTranslate());

            if (!trDictionary.TryGetValue("[لیست سایر حساب ها]", out _))
                trDictionary.Add("[لیست سایر حساب ها]", "[لیست سایر حساب ها]".GetTranslate());

            if (!trDictionary.TryGetValue("[برای حذف کردن مطمئن هستید؟]", out _))
                trDictionary.Add("[برای حذف کردن مطمئن هستید؟]", "[برای حذف کردن مطمئن هستید؟]".GetTranslate());

            if (!trDictionary.TryGetValue("[هشدار]", out _))
                trDictionary.Add("[هشدار]", "[هشدار]".GetTranslate());
        }
        catch (Exception exception)
        {
            exception.StartLog();
        }
    }

    private IContainer components;
    private PanelEx panelEx1;
    private ButtonX BTNEdit;
    private ButtonX BTNDelete;
    private ButtonX BTNADD;
    private ButtonX BTNSelect;
    public DataGridViewX DGrid;
    internal GroupPanel GroupPanel1;
    internal LabelX LabelX1;
    internal TextBoxX TxtSearch;
    private PanelEx panelKol;
    private ButtonX BtnSayer;
    private ButtonX BtnKosor;
    private ButtonX BtnMazaya;
    private PanelEx panelEx3;
    private BindingSource fishHesabBindingSource;
    private LabelX LblRowCount;
    private LabelX labelX22;
    private LabelX LblDesc;
    private DataGridViewCheckBoxColumn DGCheck;
    private DataGridViewTextBoxColumn DescriptionDG;
    private DataGridViewTextBoxColumn DGID;
    private DataGridViewTextBoxColumn DGCodeMoein;
    private DataGridViewTextBoxColumn DGCodeTafsil;
    private DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn DGAccount;
    private DataGridViewCheckBoxColumn Insurance;
    private DataGridViewCheckBoxColumn Taxable;

    /// <summary>
    /// Builds the layout. The grid and LblDesc are both bound to fishHesabBindingSource, so the
    /// description label follows the current row. DGCheck has no DataPropertyName, so checks live
    /// only in grid cells and are never stored on FishHesab. BtnSayer starts hidden, and the form's
    /// KeyDown handler provides the shortcuts.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        var dataGridViewCellStyle1 = new DataGridViewCellStyle();
        var dataGridViewCellStyle2 = new DataGridViewCellStyle();
        var dataGridViewCellStyle3 = new DataGridViewCellStyle();
        var resources = new ComponentResourceManager(typeof(FrmHesabList));
        panelEx1 = new PanelEx();
        BTNSelect = new ButtonX();
        LblDesc = new LabelX();
        fishHesabBindingSource = new BindingSource(components);
        labelX22 = new LabelX();
        LblRowCount = new LabelX();
        GroupPanel1 = new GroupPanel();
        LabelX1 = new LabelX();
        TxtSearch = new TextBoxX();
        BTNEdit = new ButtonX();
        BTNDelete = new ButtonX();
        BTNADD = new ButtonX();
        DGrid = new DataGridViewX();
        DGCheck = new DataGridViewCheckBoxColumn();
        DescriptionDG = new DataGridViewTextBoxColumn();
        DGID = new DataGridViewTextBoxColumn();
        DGCodeMoein = new DataGridViewTextBoxColumn();
        DGCodeTafsil = new DataGridViewTextBoxColumn();
        nameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        DGAccount = new DataGridViewTextBoxColumn();
        Insurance = new DataGridViewCheckBoxColumn();
        Taxable = new DataGridViewCheckBoxColumn();
        panelKol = new PanelEx();
        panelEx3 = new PanelEx();
        BtnSayer = new ButtonX();
        BtnKosor = new ButtonX();
        BtnMazaya = new ButtonX();
        panelEx1.SuspendLayout();
        ((ISupportInitialize)fishHesabBindingSource).BeginInit();
        GroupPanel1.SuspendLayout();
        ((ISupportInitialize)DGrid).BeginInit();
        panelKol.SuspendLayout();
        SuspendLayout();
        // 
        // panelEx1
        // 
        panelEx1.CanvasColor = SystemColors.Control;
        panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
        panelEx1.Controls.Add(BTNSelect);
        panelEx1.Controls.Add(LblDesc);
        panelEx1.Controls.Add(labelX22);
        panelEx1.Controls.Add(LblRowCount);
        panelEx1.Controls.Add(GroupPanel1);
        panelEx1.Controls.Add(BTNEdit);
        panelEx1.Controls.Add(BTNDelete);
        panelEx1.Controls.Add(BTNADD);
        panelEx1.Controls.Add(DGrid);
        panelEx1.Controls.Add(panelKol);
        panelEx1.DisabledBackColor = Color.Empty;
        panelEx1.Dock = DockStyle.Fill;
        panelEx1.Location = new Point(0, 0);
        panelEx1.Margin = new System.Windows.Forms.Padding(0);
        panelEx1.Name = "panelEx1";
        panelEx1.Size = new Size(820, 562);
        panelEx1.Style.Alignment = StringAlignment.Center;
        panelEx1.Style.BackColor1.Color = Color.LightSteelBlue;
        panelEx1.Style.BackColor2.Color = Color.LightSteelBlue;
        panelEx1.Style.Border = eBorderType.SingleLine;
        panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
        panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
        panelEx1.Style.GradientAngle = 90;
        panelEx1.TabIndex = 0;
        // 
        // BTNSelect
        // 
        BTNSelect.AccessibleRole = AccessibleRole.PushButton;
        BTNSelect.ColorTable = eButtonColor.Office2007WithBackground;
        BTNSelect.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
        BTNSelect.ImagePosition = eImagePosition.Right;
        BTNSelect.Location = new Point(15, 74);
        BTNSelect.Name = "BTNSelect";
        BTNSelect.RightToLeft = RightToLeft.Yes;
        BTNSelect.Size = new Size(128, 114);
        BTNSelect.Style = eDotNetBarStyle.StyleManagerControlled;
        BTNSelect.TabIndex = 6;
        BTNSelect.TabStop = false;
        BTNSelect.Text = "[انتخاب] (Enter)";
        BTNSelect.Visible = false;
        BTNSelect.Click += BTNSelect_Click;
        // 
        // LblDesc
        // 
        LblDesc.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        LblDesc.BackgroundStyle.CornerType = eCornerType.Square;
        LblDesc.DataBindings.Add(new Binding("Text", fishHesabBindingSource, "Description", true));
        LblDesc.ForeColor = Color.Maroon;
        LblDesc.Location = new Point(152, 523);
        LblDesc.Name = "LblDesc";
        LblDesc.Size = new Size(587, 27);
        LblDesc.TabIndex = 8;
        LblDesc.Text = "[شرح] :";
        // 
        // fishHesabBindingSource
        // 
        fishHesabBindingSource.DataSource = typeof(FishHesab);
        fishHesabBindingSource.CurrentChanged += fishHesabBindingSource_CurrentChanged;
        // 
        // labelX22
        // 
        labelX22.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        labelX22.BackgroundStyle.CornerType = eCornerType.Square;
        labelX22.Location = new Point(745, 523);
        labelX22.Name = "labelX22";
        labelX22.Size = new Size(63, 27);
        labelX22.TabIndex = 8;
        labelX22.Text = "[شرح] :";
        labelX22.TextAlignment = StringAlignment.Far;
        // 
        // LblRowCount
        // 
        LblRowCount.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        LblRowCount.BackgroundStyle.CornerType = eCornerType.Square;
        LblRowCount.Location = new Point(15, 490);
        LblRowCount.Name = "LblRowCount";
        LblRowCount.Size = new Size(128, 27);
        LblRowCount.TabIndex = 8;
        LblRowCount.Text = "labelX2";
        // 
        // GroupPanel1
        // 
        GroupPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        GroupPanel1.CanvasColor = SystemColors.Control;
        GroupPanel1.ColorSchemeStyle = eDotNetBarStyle.Office2007;
        GroupPanel1.Controls.Add(LabelX1);
        GroupPanel1.Controls.Add(TxtSearch);
        GroupPanel1.DisabledBackColor = Color.Empty;
        GroupPanel1.Location = new Point(15, 7);
        GroupPanel1.Name = "GroupPanel1";
        GroupPanel1.Size = new Size(793, 60);
        GroupPanel1.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
        GroupPanel1.Style.BackColorGradientAngle = 90;
        GroupPanel1.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
        GroupPanel1.Style.BorderBottom = eStyleBorderType.Solid;
        GroupPanel1.Style.BorderBottomWidth = 1;
        GroupPanel1.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
        GroupPanel1.Style.BorderLeft = eStyleBorderType.Solid;
        GroupPanel1.Style.BorderLeftWidth = 1;
        GroupPanel1.Style.BorderRight = eStyleBorderType.Solid;
        GroupPanel1.Style.BorderRightWidth = 1;
        GroupPanel1.Style.BorderTop = eStyleBorderType.Solid;
        GroupPanel1.Style.BorderTopWidth = 1;
        GroupPanel1.Style.CornerDiameter = 4;
        GroupPanel1.Style.CornerType = eCornerType.Rounded;
        GroupPanel1.Style.TextAlignment = eStyleTextAlignment.Far;
        GroupPanel1.Style.TextColorSchemePart = eColorSchemePart.PanelText;
        GroupPanel1.Style.TextLineAlignment = eStyleTextAlignment.Near;
        GroupPanel1.StyleMouseDown.CornerType = eCornerType.Square;
        GroupPanel1.StyleMouseOver.CornerType = eCornerType.Square;
        GroupPanel1.TabIndex = 0;
        GroupPanel1.Text = "[جستجو]";
        GroupPanel1.TitleImage = Properties.Resources.search2;
        // 
        // LabelX1
        // 
        LabelX1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        LabelX1.BackgroundStyle.CornerType = eCornerType.Square;
        LabelX1.Location = new Point(707, 3);
        LabelX1.Name = "LabelX1";
        LabelX1.Size = new Size(50, 23);
        LabelX1.TabIndex = 0;
        LabelX1.Text = "[جستجو]  :";
        // 
        // TxtSearch
        // 
        TxtSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        TxtSearch.Border.Class = "TextBoxBorder";
        TxtSearch.Border.CornerType = eCornerType.Square;
        TxtSearch.Location = new Point(3, 5);
        TxtSearch.Name = "TxtSearch";
        TxtSearch.Size = new Size(696, 21);
        TxtSearch.TabIndex = 0;
        TxtSearch.TextChanged += TxtSearch_TextChanged;
        // 
        // BTNEdit
        // 
        BTNEdit.AccessibleRole = AccessibleRole.PushButton;
        BTNEdit.ColorTable = eButtonColor.Office2007WithBackground;
        BTNEdit.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
        BTNEdit.Image = Properties.Resources.edit2;
        BTNEdit.ImagePosition = eImagePosition.Right;
        BTNEdit.Location = new Point(15, 112);
        BTNEdit.Name = "BTNEdit";
        BTNEdit.RightToLeft = RightToLeft.Yes;
        BTNEdit.Size = new Size(128, 34);
        BTNEdit.Style = eDotNetBarStyle.StyleManagerControlled;
        BTNEdit.TabIndex = 4;
        BTNEdit.TabStop = false;
        BTNEdit.Text = "[ویرایش] (F7)";
        BTNEdit.Click += BTNEdit_Click;
        // 
        // BTNDelete
        // 
        BTNDelete.AccessibleRole = AccessibleRole.PushButton;
        BTNDelete.ColorTable = eButtonColor.Office2007WithBackground;
        BTNDelete.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
        BTNDelete.Image = Properties.Resources.edit_delete;
        BTNDelete.ImagePosition = eImagePosition.Right;
        BTNDelete.Location = new Point(15, 152);
        BTNDelete.Name = "BTNDelete";
        BTNDelete.RightToLeft = RightToLeft.Yes;
        BTNDelete.Size = new Size(128, 34);
        BTNDelete.Style = eDotNetBarStyle.StyleManagerControlled;
        BTNDelete.TabIndex = 5;
        BTNDelete.TabStop = false;
        BTNDelete.Text = "[حذف] (Delete)";
        BTNDelete.Click += BTNDelete_Click;
        // 
        // BTNADD
        // 
        BTNADD.AccessibleRole = AccessibleRole.PushButton;
        BTNADD.ColorTable = eButtonColor.Office2007WithBackground;
        BTNADD.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
        BTNADD.Image = Properties.Resources.edit_add1;
        BTNADD.ImagePosition = eImagePosition.Right;
        BTNADD.Location = new Point(15, 74);
        BTNADD.Name = "BTNADD";
        BTNADD.RightToLeft = RightToLeft.Yes;
        BTNADD.Size = new Size(128, 34);
        BTNADD.Style = eDotNetBarStyle.StyleManagerControlled;
        BTNADD.TabIndex = 7;
        BTNADD.TabStop = false;
        BTNADD.Text = "[اضافه] (Insert)";
        BTNADD.Click += BTNADD_Click;
        // 
        // DGrid
        // 
        DGrid.AllowUserToAddRows = false;
        DGrid.AllowUserToDeleteRows = false;
        DGrid.AllowUserToResizeRows = false;
        dataGridViewCellStyle1.BackColor = Color.FromArgb(255, 255, 192);
        DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
        DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        DGrid.AutoGenerateColumns = false;
        DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        DGrid.Columns.AddRange(new DataGridViewColumn[]
        {
            DGCheck, DescriptionDG, DGID, DGCodeMoein, DGCodeTafsil, nameDataGridViewTextBoxColumn, DGAccount, Insurance, Taxable
        });
        DGrid.DataSource = fishHesabBindingSource;
        dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
        dataGridViewCellStyle2.BackColor = SystemColors.Window;
        dataGridViewCellStyle2.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
        dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
        dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
        dataGridViewCellStyle2.SelectionForeColor = SystemColors.ControlText;
        dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
        DGrid.DefaultCellStyle = dataGridViewCellStyle2;
        DGrid.GridColor = Color.FromArgb(208, 215, 229);
        DGrid.Location = new Point(152, 73);
        DGrid.MultiSelect = false;
        DGrid.Name = "DGrid";
        DGrid.ReadOnly = true;
        DGrid.RightToLeft = RightToLeft.Yes;
        DGrid.RowHeadersVisible = false;
        DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        DGrid.Size = new Size(656, 444);
        DGrid.TabIndex = 2;
        DGrid.CellClick += DGrid_CellClick;
        DGrid.DoubleClick += DGrid_DoubleClick;
        // 
        // DGCheck
        // 
        DGCheck.HeaderText = "";
        DGCheck.Name = "DGCheck";
        DGCheck.ReadOnly = true;
        DGCheck.Width = 20;
        // 
        // DescriptionDG
        // 
        DescriptionDG.DataPropertyName = "Description";
        DescriptionDG.HeaderText = "[شرح]";
        DescriptionDG.Name = "DescriptionDG";
        DescriptionDG.ReadOnly = true;
        DescriptionDG.Visible = false;
        // 
        // DGID
        // 
        DGID.DataPropertyName = "Id";
        DGID.HeaderText = "[شناسه]";
        DGID.Name = "DGID";
        DGID.ReadOnly = true;
        DGID.Visible = false;
        // 
        // DGCodeMoein
        // 
        DGCodeMoein.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        DGCodeMoein.DataPropertyName = "CodeMoein";
        DGCodeMoein.HeaderText = "[کد معین]";
        DGCodeMoein.Name = "DGCodeMoein";
        DGCodeMoein.ReadOnly = true;
        DGCodeMoein.Width = 104;
        // 
        // DGCodeTafsil
        // 
        DGCodeTafsil.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        DGCodeTafsil.DataPropertyName = "CodeTafsil";
        DGCodeTafsil.HeaderText = "[کد تفصیل]";
        DGCodeTafsil.Name = "DGCodeTafsil";
        DGCodeTafsil.ReadOnly = true;
        // 
        // nameDataGridViewTextBoxColumn
        // 
        nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
        nameDataGridViewTextBoxColumn.HeaderText = "[نام]";
        nameDataGridViewTextBoxColumn.MinimumWidth = 100;
        nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
        nameDataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // DGAccount
        // 
        DGAccount.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        DGAccount.DataPropertyName = "Account";
        dataGridViewCellStyle3.Format = "N0";
        dataGridViewCellStyle3.NullValue = null;
        DGAccount.DefaultCellStyle = dataGridViewCellStyle3;
        DGAccount.HeaderText = "[مبلغ]";
        DGAccount.MinimumWidth = 150;
        DGAccount.Name = "DGAccount";
        DGAccount.ReadOnly = true;
        DGAccount.Width = 150;
        // 
        // Insurance
        // 
        Insurance.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        Insurance.DataPropertyName = "Insurance";
        Insurance.HeaderText = "[مشمول بیمه]";
        Insurance.MinimumWidth = 50;
        Insurance.Name = "Insurance";
        Insurance.ReadOnly = true;
        Insurance.Width = 109;
        // 
        // Taxable
        // 
        Taxable.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        Taxable.DataPropertyName = "Taxable";
        Taxable.HeaderText = "[مشمول مالیات]";
        Taxable.MinimumWidth = 50;
        Taxable.Name = "Taxable";
        Taxable.ReadOnly = true;
        Taxable.Width = 116;
        // 
        // panelKol
        // 
        panelKol.CanvasColor = SystemColors.Control;
        panelKol.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
        panelKol.Controls.Add(panelEx3);
        panelKol.Controls.Add(BtnSayer);
        panelKol.Controls.Add(BtnKosor);
        panelKol.Controls.Add(BtnMazaya);
        panelKol.DisabledBackColor = Color.Empty;
        panelKol.Location = new Point(15, 194);
        panelKol.Name = "panelKol";
        panelKol.Size = new Size(128, 179);
        panelKol.Style.Alignment = StringAlignment.Center;
        panelKol.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
        panelKol.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
        panelKol.Style.Border = eBorderType.SingleLine;
        panelKol.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
        panelKol.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
        panelKol.Style.GradientAngle = 90;
        panelKol.TabIndex = 1;
        // 
        // panelEx3
        // 
        panelEx3.CanvasColor = SystemColors.Control;
        panelEx3.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
        panelEx3.DisabledBackColor = Color.Empty;
        panelEx3.Dock = DockStyle.Top;
        panelEx3.Location = new Point(0, 0);
        panelEx3.Name = "panelEx3";
        panelEx3.Size = new Size(128, 21);
        panelEx3.Style.Alignment = StringAlignment.Center;
        panelEx3.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
        panelEx3.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
        panelEx3.Style.Border = eBorderType.SingleLine;
        panelEx3.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
        panelEx3.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
        panelEx3.Style.GradientAngle = 90;
        panelEx3.TabIndex = 2;
        panelEx3.Text = "[دسته بندی حساب ها]";
        // 
        // BtnSayer
        // 
        BtnSayer.AccessibleRole = AccessibleRole.PushButton;
        BtnSayer.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BtnSayer.ColorTable = eButtonColor.BlueWithBackground;
        BtnSayer.Image = Properties.Resources.going_down_two_bars;
        BtnSayer.Location = new Point(6, 171);
        BtnSayer.Name = "BtnSayer";
        BtnSayer.Size = new Size(116, 66);
        BtnSayer.Style = eDotNetBarStyle.StyleManagerControlled;
        BtnSayer.TabIndex = 1;
        BtnSayer.Text = "[ســـایــر]";
        BtnSayer.Visible = false;
        BtnSayer.Click += BtnSayer_Click;
        // 
        // BtnKosor
        // 
        BtnKosor.AccessibleRole = AccessibleRole.PushButton;
        BtnKosor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BtnKosor.ColorTable = eButtonColor.BlueWithBackground;
        BtnKosor.Image = Properties.Resources.going_down;
        BtnKosor.Location = new Point(6, 99);
        BtnKosor.Name = "BtnKosor";
        BtnKosor.Size = new Size(116, 66);
        BtnKosor.Style = eDotNetBarStyle.StyleManagerControlled;
        BtnKosor.TabIndex = 0;
        BtnKosor.Text = "[کسورات]";
        BtnKosor.Click += BtnKosor_Click;
        // 
        // BtnMazaya
        // 
        BtnMazaya.AccessibleRole = AccessibleRole.PushButton;
        BtnMazaya.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        BtnMazaya.ColorTable = eButtonColor.BlueWithBackground;
        BtnMazaya.Image = Properties.Resources.going_up;
        BtnMazaya.Location = new Point(6, 27);
        BtnMazaya.Name = "BtnMazaya";
        BtnMazaya.Size = new Size(116, 66);
        BtnMazaya.Style = eDotNetBarStyle.StyleManagerControlled;
        BtnMazaya.TabIndex = 3;
        BtnMazaya.Text = "[مزایا]";
        BtnMazaya.Click += BtnMazaya_Click;
        // 
        // FrmHesabList
        // 
        AutoScaleDimensions = new SizeF(7F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(820, 562);
        Controls.Add(panelEx1);
        Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
        FormBorderStyle = FormBorderStyle.FixedSingle;
        Icon = (Icon)resources.GetObject("$this.Icon");
        IsMdiContainer = true;
        MinimumSize = new Size(709, 370);
        Name = "FrmHesabList";
        StartPosition = FormStartPosition.CenterScreen;
        Text = "[لیست مزایای ثابت]";
        WindowState = FormWindowState.Maximized;
        KeyDown += FRMHesabList_KeyDown;
        panelEx1.ResumeLayout(false);
        ((ISupportInitialize)fishHesabBindingSource).EndInit();
        GroupPanel1.ResumeLayout(false);
        ((ISupportInitialize)DGrid).EndInit();
        panelKol.ResumeLayout(false);
        ResumeLayout(false);
    }
}
