/*
 * Shows daily leave records in a grid, filtered by search words and by a row of leave-type
 * checkboxes, and lets the user add, edit, delete and print them. The constructor starts a load
 * through the Waiter. LoadDataAsync stores the person ids, date range and search text in fields,
 * fetches the records into _lstMorakhasidaily, rebuilds the type checkboxes and then calls Search.
 * Search filters that cached list into _listForDisplay and posts it to the binding source on the
 * UI thread. Add, edit and delete each refetch with the stored fields and search again, and every
 * new search first cancels the previous one through _searchToken.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendancePrint.UI;
using TimeAttendanceUI.Forms.Taradod;
using Utility = TimeAttendanceDAL.Utility.Utility;

namespace TimeAttendanceUI.UC.Base
{
    public partial class UCMorakhasiDaily : UserControl, IHasContext
    {
        #region " متغیر خصوصی "

        /// <summary>
        /// Set at the very start of Dispose, so pending async continuations and queued BeginInvoke
        /// callbacks see the control as gone before base disposal finishes.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Names of the ticked leave types. Search keeps only rows whose TypeMorakhasiName is in
        /// this set, and a null or empty set means no type filter at all.
        /// </summary>
        private HashSet<string> _selectedTypesName;
        
        private List<Morakhasidaily> _listData;
        /// <summary>
        /// The filtered list currently bound to the grid. BtnPrint_Click reads it, so printing
        /// follows the search text and type filter. It stays null until the first Search assigns
        /// it.
        /// </summary>
        private SortableBindingList<Morakhasidaily> _listForDisplay;

        /// <summary>
        /// Lets a newer load or Dispose cancel the load that is in progress.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Shared by every search and reload. Each trigger cancels the old source and makes a new
        /// one, so only the latest search may still write to the grid.
        /// </summary>
        private CancellationTokenSource _searchToken;
        
        /// <summary>
        /// Default person for the add form. It is set only when a load names exactly one person,
        /// and otherwise keeps its previous value, which starts at 0.
        /// </summary>
        private int _PersonID;
        #endregion " متغیر خصوصی "

        #region " پروپرتی عمومی "

        public string ContextGuid { get; set; }
        public bool isCalcSaati { get; set; }
        /// <summary>
        /// Combines the control's own flag with the base property, so checks made while Dispose is
        /// running already report true.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        #endregion " پروپرتی عمومی "

        public delegate void Exit_UserControlEventHandler();

        public event Exit_UserControlEventHandler Exit_UserControl;

        public UCMorakhasiDaily(string contextGuid)
        {
            ContextGuid = contextGuid;
            InitializeComponent();
            try
            {
                // _loadDataToken is still null here, so the cancel is skipped. The new source lets
                // Dispose stop this first load.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;
                // The Waiter receives a task that has already started. LoadDataAsync catches and
                // logs its own errors.
                _ = new Waiter("بارگذاری داده", this, LoadDataAsync(token));
             }
            catch (Exception loadEx)
            {
                WebErrorLog.ErrorLogInstance.StartLog(loadEx);
            }
        }

        /// <summary>
        /// Rebuilds the checkbox row from the current leave types with every box ticked. It refills
        /// _selectedTypesName with every name, so a fresh load starts with no type excluded.
        /// </summary>
        private async Task LoadDataTypeAsync(CancellationToken token)
        {
            try
            {
                var types = (await TypeMorakhasi.GetAllAsync(ContextGuid, token)).Distinct();
                _selectedTypesName = new HashSet<string>();
                flowLayoutPanel1.Controls.Clear();

                foreach (var type in types)
                {
                    var chkTypeItem = new CheckBox
                    {
                        Text = type.Name,
                        Checked = true
                    };
                    // The handler is attached after Checked was set in the initializer, so
                    // creating the boxes fires no searches.
                    chkTypeItem.CheckedChanged += ChkMorkhasiType_CheckedChanged;
                    flowLayoutPanel1.Controls.Add(chkTypeItem);
                    _selectedTypesName.Add(type.Name);
                }
            }
            catch (Exception loadEx)
            {
                WebErrorLog.ErrorLogInstance.StartLog(loadEx);
            }
        }

        private void ChkMorkhasiType_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var chk = (CheckBox)sender;
                // Checking a box adds its type to the set and unchecking removes it, even after
                // the set has been emptied.
                if (_selectedTypesName != null)
                {
                    if (chk.Checked)
                    {
                        if (!_selectedTypesName.Contains(chk.Text))
                        {
                            _selectedTypesName.Add(chk.Text);
                        }
                    }
                    else
                    {
                        if (_selectedTypesName.Contains(chk.Text))
                        {
                            _selectedTypesName.Remove(chk.Text);
                        }
                    }
                }
                // Cancels any running search before starting the new one, so a late result cannot
                // overwrite the grid.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                Search(token);
            }
            catch (Exception loadEx)
            {
                WebErrorLog.ErrorLogInstance.StartLog(loadEx);
            }
        }
        private async Task LoadDataAsync(CancellationToken token)
        {
            await LoadDataAsync(null, default, default, null, token);
        }
        
        /// <summary>
        /// Each non-null argument replaces its stored field, and the query reads only those fields.
        /// A null argument therefore keeps what an earlier call stored. Example: calling with
        /// (null, d, null, null) changes only _Date1 and reuses the earlier person list, end date
        /// and search text.
        /// </summary>
        public async Task LoadDataAsync(List<int> personIdList, DateTime? date1, DateTime? date2, string desc, CancellationToken token)
        {
            try
            {
                var tafollingDay = (await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token)).FontProgram;
                if (date1.HasValue)
                {
                    _Date1 = date1.Value;
                }
                else
                {
                    date1 = DateTime.MinValue;
                }
                if (date2.HasValue)
                {
                    _Date2 = date2.Value;
                }
                else
                {
                    date2 = DateTime.Now;
                }

                if (personIdList != null)
                {
                    _personIDs = personIdList;
                }
                else
                {
                    personIdList = new List<int>();
                }
                // Only a single-person load updates _PersonID, which the add form uses as its
                // default person.
                if (_personIDs is {Count: 1})
                {
                    _PersonID = _personIDs[0];
                }
                if (desc != null)
                {
                    _searchString = desc;
                }
                else
                {
                    desc = "";
                }
                // Checked before and after the fetch, because the control may be closed or a newer
                // load may start while awaiting.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                
                _lstMorakhasidaily = await Morakhasidaily.GetSpecificDataAsync(ContextGuid, _personIDs, _Date1, _Date2,_searchString, token);
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                // The checkboxes are rebuilt before the search runs, so the type filter is
                // complete when the new list is filtered.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var searchToken = _searchToken.Token;
                await LoadDataTypeAsync(token);
                Search( searchToken);
            }
            catch (Exception searchEx)
            {
                WebErrorLog.ErrorLogInstance.StartLog(searchEx);
            }
        }

        private string _searchString = "";
        private DateTime _Date1 = DateTime.Now;
        private DateTime _Date2 = DateTime.Now;
        private List<int> _personIDs = new List<int>();
        private List<Morakhasidaily> _lstMorakhasidaily = new List<Morakhasidaily>();
        /// <summary>
        /// Filters the cached list without going back to the data layer. Every search word must
        /// appear in Desc, PersonFullName or DateCalture, and the row's type must be ticked.
        /// Example: the text "abc 12" keeps a row whose name contains "abc" and whose date contains
        /// "12", but drops a row that matches only "abc". Matching uses string.Contains, so it is
        /// case-sensitive.
        /// </summary>
        private void Search(CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                var displayData = _lstMorakhasidaily.AsEnumerable();
                if (!string.IsNullOrEmpty(_searchString))
                {
                    // Each chained Where adds one word, so words combine with AND. LINQ defers all
                    // of them until ToSortableBindingList enumerates the rows.
                    foreach (var word in PacketParser.Text.SplitString(_searchString, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                    {
                        displayData = displayData.Where(p =>
                               p.Desc.Contains(word) ||
                               (p.PersonFullName).Contains(word)|| p.DateCalture.Contains(word) 
                            );
                    }
                }

                // An empty set skips this filter, so unticking every type shows all rows rather
                // than none.
                if (_selectedTypesName?.Any() == true)
                {
                    displayData = displayData.Where(p => _selectedTypesName.Contains(p.TypeMorakhasiName));
                }

                // Materializes the filtered rows. The count is taken here so the UI callback does
                // not enumerate the list again.
                _listForDisplay = displayData.ToSortableBindingList(token);
                var count = _listForDisplay.Count;
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                // Call BeginInvoke when search async because Binding does not support 
                // Also check that the owner is diposed and avoid of errore when form is closing
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The callback runs later on the UI thread, so disposal and cancellation
                        // are checked again before touching the binding source.
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }
                        morakhasidailyBindingSource.DataSource = _listForDisplay;
                        LblRowCount.Text = count.ToString();
                    }
                    catch (OperationCanceledException ocanEx)
                    {
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (OperationCanceledException ocanEx)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        ///     مرخصی روزانه انتخاب شده
        /// </summary>
        public Morakhasidaily SelectedMorakhasy { get; private set; }

        /// <summary>
        ///     رویداد اضافه کردن مرخصی روزانه
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BtnAdd.Enabled || !BtnAdd.Visible)
                {
                    return;
                }
                // New records default to today and to _PersonID, which is 0 unless the last load
                // named exactly one person.
                var frm = new FrmMorakhasiDaily(ContextGuid,DateTime.Today, _PersonID){};
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    // On OK the list is refetched with the stored filters, not just filtered
                    // again, so the grid shows the saved data.
                    _searchToken?.Cancel();
                    _searchToken = new CancellationTokenSource();
                    var token = _searchToken.Token;
                    _lstMorakhasidaily = await Morakhasidaily.GetSpecificDataAsync(ContextGuid, _personIDs, _Date1, _Date2, _searchString, token);
                    Search(token);
                }
                frm.Dispose();
            }
            catch (Exception addEx)
            {
                WebErrorLog.ErrorLogInstance.StartLog(addEx);
            }
        }

        /// <summary>
        ///     رویداد ویرایش مرخصی روزانه
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BtnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                // Double-click and Enter reach this method through PerformClick, so hiding or
                // disabling the button also blocks those paths.
                if (!BtnEdit.Enabled || !BtnEdit.Visible)
                {
                    return;
                }
                // A null date cell means there is no current row, and the method ends before any
                // form opens.
                var val = DGrid.CurrentRow?.Cells[DgDateCalture.Index].Value;
                if (val == null)
                {
                    return;
                }

                var currentTime = val.ToString().CalendarToMiladi();
                // The form edits SelectedMorakhasy, the binding source's current item, not the
                // cell value read above.
                var frm = new FrmMorakhasiDaily(ContextGuid,SelectedMorakhasy, false){};
                if (await frm.ShowAsync(this) == DialogResult.OK)
                {
                    _searchToken?.Cancel();
                    _searchToken = new CancellationTokenSource();
                    var token = _searchToken.Token;
                    _lstMorakhasidaily = await Morakhasidaily.GetSpecificDataAsync(ContextGuid, _personIDs, _Date1, _Date2, _searchString, token);
                    Search(token);
                }
                frm.Dispose();
            }
            catch (Exception editEx)
            {
                WebErrorLog.ErrorLogInstance.StartLog(editEx);
            }
        }

        /// <summary>
        ///     رویداد حذف مرخصی روزانه
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            if (!BtnDelete.Enabled || !BtnDelete.Visible)
            {
                return;
            }

            try
            {
                if (SelectedMorakhasy == null)
                {
                    return;
                }
                // Button2 is the default, so pressing Enter at the prompt answers No.
                var fResult =
                    FMessageBox.Show("مایل به حذف مرخصی شخص انتخاب شده هستید ؟", "هشدار", FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Warning,
                        FMessageBox.FMessageBoxDefaultButton.Button2);
                if (fResult != DialogResult.Yes)
                {
                    return;
                }

                // The record is deleted first, then the list is refetched with the same stored
                // filters a load uses.
                await Morakhasidaily.DeleteAsync(ContextGuid, SelectedMorakhasy);
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                _lstMorakhasidaily = await Morakhasidaily.GetSpecificDataAsync(ContextGuid, _personIDs, _Date1, _Date2, _searchString, token);
                Search(token);
            }
            catch (Exception delEx)
            {
                WebErrorLog.ErrorLogInstance.StartLog(delEx);
            }
        }

        /// <summary>
        ///     رویداد چاپ مرخصی روزانه
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void BtnPrint_Click(object sender, EventArgs e)
        {
            try
            {
                if (!BtnPrint.Enabled || !BtnPrint.Visible)
                {
                    return;
                }

                var datas = new List<object>();
                // Rows ticked in the check column are printed. When none are ticked, every row
                // currently displayed is printed. Before the first search _listForDisplay is null,
                // so this call throws and the catch logs it.
                var printData = _listForDisplay.Where(p => p.IsChecked);
                if (printData == null || printData.Count() <= 0)
                {
                    printData = _listForDisplay;
                }
                foreach (var item in printData)
                {
                    // One anonymous object per row, with fixed property names, is handed to
                    // FrmPrint. The date is converted from DateFrom rather than taken from the
                    // displayed DateCalture text.
                    datas.Add(new
                    {
                        code = item.PersonCodeTafsil,
                        date = Calendar.MiladiToCalture(item.DateFrom),
                        day = item.Dow,
                        subject = item.TypeMorakhasiName,
                        desc = item.Desc,
                        name = item.PersonFullName
                    });
                }

                // Reached only when the displayed list itself is empty.
                if (datas.Count <= 0)
                {
                    Utility.MessageBoxShowByNotif(true, NotificationEnum.Warning, "[داده ای برای چاپ وجود ندارد]");
                    return;
                }
                var frm = new FrmPrint(ContextGuid, EnumPrintShow.MorkhasyDaily, datas);
                await frm.ShowAsync(this);
                frm.Dispose();

            }
            catch (Exception printEx)
            {
                WebErrorLog.ErrorLogInstance.StartLog(printEx);
            }
        }

        /// <summary>
        ///     رویداد انجام عمل مورد نظر بر روی مرخصی روزانه انتخاب شده
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DGrid_DoubleClick(object sender, EventArgs e)
        {
            // Double-click opens the editor through the same guarded path as the edit button.
            BtnEdit.PerformClick();
        }
        
        public void Print()
        {
            // Goes through BtnPrint_Click, so the print button's enabled and visible state still
            // applies.
            BtnPrint.PerformClick();

        }

        /// <summary>
        ///     رویداد فشردن کلید بر روی مرخصی روزانه انتخاب شده
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Space)
                {
                    // The grid and its columns are read-only, so Space writes the negated
                    // IsChecked of the selected record into the current row's check cell. With no
                    // current row the null reference is caught and logged.
                    DGrid.CurrentRow.Cells[DG_Check.Index].Value =
                        !SelectedMorakhasy.IsChecked;
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Return)
                {
                    BtnEdit.PerformClick();
                    e.Handled = true;
                }
                else if (e.Control && e.KeyCode == Keys.F)
                {
                    TbxSearch.Focus();
                }
            }
            catch (Exception keyEx)
            {
                WebErrorLog.ErrorLogInstance.StartLog(keyEx);
            }
        }

        /// <summary>
        ///     رویداد تغییر در جستجوی مرخصی روزانه
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TbxSearch_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Stored in the field, so later reloads and the refetches after add, edit or
                // delete pass the same text to the data layer.
                _searchString = PacketParser.Text.FixString(TbxSearch.Text).Trim();
                // Each keystroke cancels the previous search before starting its own.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource();
                var token = _searchToken.Token;
                Search(token);
            }
            catch (Exception searchEx)
            {
                WebErrorLog.ErrorLogInstance.StartLog(searchEx);
            }
        }

        #region " Dispose "

        /// <summary>
        /// The _isDisposed flag makes repeated calls do nothing. Tokens are cancelled before base
        /// disposal so awaited loads and queued callbacks stop, then set to null so later
        /// null-conditional calls skip them.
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
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion " Dispose "

        private void morakhasidailyBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // Current is null when the list is empty, which leaves SelectedMorakhasy null and
            // makes delete and the cell-click handler return early.
            SelectedMorakhasy = ((Morakhasidaily) morakhasidailyBindingSource.Current);
        }

        /// <summary>
        /// The grid is read-only, so a click on a checkbox cell is toggled here. This applies to
        /// every checkbox column, not only DG_Check.
        /// </summary>
        private void DGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            try
            {
                if (SelectedMorakhasy == null)
                {
                    return;
                }
                if (DGrid.CurrentCell is DataGridViewCheckBoxCell cell)
                {
                    // Convert.ToBoolean turns a null value into false, so a cell that was never
                    // set becomes true.
                    cell.Value = !Convert.ToBoolean(cell.Value);
                }
            }
            catch (Exception clickEx)
            {
                WebErrorLog.ErrorLogInstance.StartLog(clickEx);
            }
        }
    }
}
