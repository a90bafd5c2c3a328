/*
 * Lists stored SQL queries in a searchable grid and lets the user add, edit, delete, check and
 * execute them. Every data call uses the connection string and source passed to the constructor.
 * LoadDataAsync is the single refresh path: it runs on load, on each search text change and after
 * any add, edit or delete. Check marks live in the grid's check column and are mirrored onto query
 * objects. HighLightGrid repaints the rows from those cells after every change to them.
 */
using JallaLio;
using JallaLio.AssistanceClasses;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.BackUp.Forms.SqlQuery
{
    public partial class frmShowQueries : Cache.CacheBaseForm
    {
        /// <summary>
        /// Source passed with the connection string to every fetch, save, delete and run call
        /// below.
        /// </summary>
        private PacketParser.Entities.ENSource _source;
        /// <summary>
        /// Fetches the queries for this source, then narrows them by each word of the search text.
        /// A title must contain every word, and the match is case-sensitive. For example, "daily
        /// backup" keeps "daily backup of sales" but drops "daily report". The token only reaches
        /// the binding-list conversion.
        /// </summary>
        private async Task LoadDataAsync(string search = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                var sqlQueries = await JallaLio.AssistanceClasses.SqlQuery.GetAllAsync(_connectionString, _source, search);
                foreach (var item in PacketParser.Text.SplitString(search, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                {
                    sqlQueries = sqlQueries.Where(q => q.Title.Contains(item)).ToList();
                }
                // Replacing the data source rebuilds the grid rows, so any check marks set before
                // a reload are lost unless the fetched objects carry them.
                sqlQueryBindingSource.DataSource = sqlQueries.ToSortableBindingList(token);
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the grid keeps its previous data.
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Connection string for every database call in this form.
        /// </summary>
        private string _connectionString = "";
        /// <summary>
        /// The context guid goes to the base form and is reused to get the settings repository and
        /// to open child editors.
        /// </summary>
        public frmShowQueries(string contextGuid, string connectionString, PacketParser.Entities.ENSource source) : base(contextGuid)
        {
            InitializeComponent();
            _connectionString = connectionString;
            _source = source;
        }
        /// <summary>
        /// Initial fill with an empty search.
        /// </summary>
        private async void frmShowQueries_Load(object sender, EventArgs e)
        {
            await LoadDataAsync();
        }
        private async void BTNInsert_Click(object sender, EventArgs e)
        {
            //اضافه
            try
            {
                var frm = new frmSqlQuery(ContextGuid, _source, _connectionString);
                Utilities.CheckVisibility(this, "BTNInsert_Click");
                // The editor is modal, and the grid is reloaded only when it returns OK, so
                // cancelling leaves the list untouched.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    await LoadDataAsync();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async void BTNUpdate_Click(object sender, EventArgs e)
        {
            //ویرایش
            try
            {
                // Both guards stop the hidden Guid cell from being read when no row exists or none
                // is current.
                if (DGrid.RowCount <= 0) return;
                if (DGrid.CurrentRow == null) return;
                // The id comes from the hidden dgGuid column and is used to fetch the query from
                // storage, not from the bound row object.
                var guid = (Guid)DGrid[dgGuid.Index, DGrid.CurrentRow.Index].Value;
                var item = await JallaLio.AssistanceClasses.SqlQuery.GetAsync(BackupSettingsRepo.GetInstance(ContextGuid), guid, _connectionString, _source, default);
                var frm = new frmSqlQuery(ContextGuid, item, _source, _connectionString);
                Utilities.CheckVisibility(this, "BTNUpdate_Click");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    await LoadDataAsync();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void frmShowQueries_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is set in the designer, so these shortcuts reach the form before the
                // focused control. PerformClick runs the same handlers as the buttons.
                switch (e.KeyCode)
                {
                    case Keys.Escape: Close(); break;
                    case Keys.Insert:
                        BTNInsert.PerformClick(); break;
                    case Keys.F7:
                        BTNUpdate.PerformClick(); break;
                    case Keys.Delete:
                        // Delete is ignored while the search box has focus, so deleting typed text
                        // does not delete a query.
                        if (!TXTSearch.Focused) BTNDelete.PerformClick(); break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (DGrid.RowCount < 0) return;
                // The check column is read-only, so the toggle is done here in code: flip the
                // cell, then copy the new value to a freshly fetched query object.
                if (e.ColumnIndex == dgChecked.Index)
                {
                    if (DGrid.CurrentRow == null) return;
                    DGrid[dgChecked.Index, DGrid.CurrentRow.Index].Value = !(bool)DGrid[dgChecked.Index, DGrid.CurrentRow.Index].Value;
                    var item = await JallaLio.AssistanceClasses.SqlQuery.GetAsync(BackupSettingsRepo.GetInstance(ContextGuid), (Guid)DGrid[dgGuid.Index, DGrid.CurrentRow.Index].Value, _connectionString, _source, default);
                    item.IsChecked = (bool)DGrid[dgChecked.Index, DGrid.CurrentRow.Index].Value;
                }
                // Runs for clicks on any column, so highlighting is refreshed even when no check
                // changed.
                HighLightGrid();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Checked rows are painted Plum and all others White. A null cell value counts as
        /// unchecked through the nullable cast.
        /// </summary>
        private void HighLightGrid()
        {
            try
            {
                for (int i = 0; i < DGrid.RowCount; i++)
                {
                    if ((bool?)DGrid[dgChecked.Index, i].Value == true)
                    {
                        DGrid.Rows[i].DefaultCellStyle.BackColor = Color.Plum;
                    }
                    else
                    {
                        // Assigns White only when the colour differs, which skips a needless style
                        // update on rows that are already White.
                        if (DGrid.Rows[i].DefaultCellStyle.BackColor != Color.White)
                        {
                            DGrid.Rows[i].DefaultCellStyle.BackColor = Color.White;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Checks every grid row, then repaints once after the loop.
        /// </summary>
        private void mnuSelectAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount == 0) return;
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    DGrid[dgChecked.Index, i].Value = true;
                    ((JallaLio.AssistanceClasses.SqlQuery)sqlQueryBindingSource.Current).IsChecked = (bool)DGrid[dgChecked.Index, i].Value;
                }
                HighLightGrid();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Clears every check mark, then repaints once after the loop.
        /// </summary>
        private void mnuSelectNone_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount == 0) return;
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    DGrid[dgChecked.Index, i].Value = false;
                    ((JallaLio.AssistanceClasses.SqlQuery)sqlQueryBindingSource.Current).IsChecked = (bool)DGrid[dgChecked.Index, i].Value;
                }
                HighLightGrid();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Flips each row's mark and writes it to that row's bound query object.
        /// </summary>
        private void mnuReverse_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount == 0) return;
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    DGrid[dgChecked.Index, i].Value = !(bool)DGrid[dgChecked.Index, i].Value;
                    ((JallaLio.AssistanceClasses.SqlQuery)DGrid.Rows[i].DataBoundItem).IsChecked = (bool)DGrid[dgChecked.Index, i].Value;
                }
                HighLightGrid();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Radif is not bound to data. Its 1-based number is recomputed whenever a row is
        /// formatted, so the numbers follow the current display order after sorting. Row index 0
        /// shows 1.
        /// </summary>
        private void DGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DGrid.Rows[e.RowIndex].Cells["Radif"].Value = (e.RowIndex + 1);
        }
        private async void BTNDelete_Click(object sender, EventArgs e)
        {
            //حذف
            try
            {
                if (DGrid.RowCount <= 0) return;
                if (DGrid.CurrentRow == null) return;
                // Answering No stops here. The prompt names the current row's title.
                if (MessageBox.Show($@"آیا از حذف دستور {DGrid[dgTitle.Index, DGrid.CurrentRow.Index].Value} اطمینان دارید؟", "حذف دستور SQL", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                var guid = (Guid)DGrid[dgGuid.Index, DGrid.CurrentRow.Index].Value;
                var item = await JallaLio.AssistanceClasses.SqlQuery.GetAsync(BackupSettingsRepo.GetInstance(ContextGuid), guid, _connectionString, _source, default);
                // If the query is no longer in storage, the method returns without a message or a
                // reload.
                if (item == null)
                {
                    return;
                }
                var res = await item.DeleteAsync(_connectionString);
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "خطا در حذف SQLQuery", "BTNDelete_Click");
                }
                // The grid is reloaded even after a failed delete, so it shows what storage now
                // holds.
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async void btnExecuteSelected_Click(object sender, EventArgs e)
        {
            try
            {
                // Collects the Query text of every checked row. If none is checked, the current
                // row alone is run.
                if (DGrid.RowCount == 0) return;
                var selected = new List<string>();
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    if ((bool)DGrid[dgChecked.Index, i].Value == true)
                    {
                        selected.Add(DGrid[dgQuery.Index, i].Value.ToString());
                    }
                }
                if (selected.Count <= 0 && DGrid.CurrentRow != null) selected.Add(DGrid[dgQuery.Index, DGrid.CurrentRow.Index].Value.ToString());
                var res = new ReturnedSaveFuncInfo();
                // Queries run one after another, each with a 30-unit timeout. Their results are
                // gathered into one object so that all errors are reported together.
                foreach (var item in selected)
                {
                    res.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(ContextGuid), "customQuery_frmShowQuery", false, _source, item, _connectionString, timeOut: 30));
                }
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم", "btnExecuteSelected_Click");
                }
                else
                {
                    // The count is the number of queries attempted, which equals the number run,
                    // since any error takes the other branch.
                    MessageBox.Show($"{selected.Count} دستور با موفقیت اجرا شد");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Runs the query of every row currently in the grid, which means only the rows left by the
        /// search filter. The runs happen in order and their results are combined.
        /// </summary>
        private async void btnExecuteAll_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount == 0) return;
                var res = new ReturnedSaveFuncInfo();
                for (int i = 0; i <= DGrid.RowCount - 1; i++)
                {
                    res.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(ContextGuid), "customQuery_frmShowQuery", false, _source, DGrid[dgQuery.Index, i].Value.ToString(), _connectionString, timeOut: 30));
                }
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم", "btnExecuteAll_Click");
                    return;
                }
                // Reached only when no run reported an error. DGrid.RowCount is the number
                // executed.
                MessageBox.Show(this, $"{DGrid.RowCount} دستور با موفقیت اجرا شد");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Each text change triggers a full fetch and filter with the whole box text.
        /// </summary>
        private async void TXTSearch_TextChanged(object sender, EventArgs e)
        {
            //جستجو
            try
            {
                await LoadDataAsync(TXTSearch.Text);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Disposes the form explicitly on close, so the instance cannot be reopened afterwards.
        /// </summary>
        private void frmShowQueries_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose();
        }
        /// <summary>
        /// Reports disposed if either the base control or this form's own flag says so.
        /// </summary>
        public bool IsDisposed { get { return base.IsDisposed || _isDisposed; } }
        private bool _isDisposed = false;
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag is set before any disposal work, so repeated or re-entrant calls, such
                // as the one from FormClosed, return at once.
                if (_isDisposed) return;
                _isDisposed = true;
                #region Code auto-generator
                components?.Dispose();
                #endregion //Code auto-generator
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
