/*
 * Shows the person titles in a read-only grid and lets the user add, rename, delete and, in
 * picking mode, choose one. All titles are loaded once into _listData and filtered in memory by
 * the search text. A successful save or delete clears that cache and calls Search again, so the
 * grid reloads. Each Search cancels the previous token, so an older search that is still loading
 * discards its rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORPerson;

namespace TimeAttendanceUI.Forms.Person
{
    /// <summary>
    /// The persons' titles (PersonTitle; the person window's title picker opens it): the search box narrows them by name,
    /// Add (Insert) and Edit (F7) ask the title's name, Delete removes the row; in picking mode Select (Enter or a double
    /// click) closes with OK and SelectedRow holds the title.
    /// </summary>
    public class FRMPersonTitleMain : FrmExtList
    {
        private readonly DataGridViewX DGrid = new DataGridViewX();
        private readonly BindingSource _bindingSource = new BindingSource();
        private List<PersonTitle> _listData;
        private CancellationTokenSource _searchToken;

        public PersonTitle SelectedRow { get; private set; }

        private PersonTitle CurrentRow => _bindingSource.Current as PersonTitle;

        public FRMPersonTitleMain(string contextGuid, bool isSelect, Font font) : base(contextGuid)
        {
            Text = "[لیست عناوین اشخاص]";
            DGrid.Name = "DGrid";
            DGrid.Dock = DockStyle.Fill;
            DGrid.ReadOnly = true;
            DGrid.AllowUserToAddRows = false;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.AutoGenerateColumns = false;
            if (font != null) DGrid.Font = font;
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PersonTitle.Id), HeaderText = "[کد]", Width = 60 });
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PersonTitle.Name), HeaderText = "[عنوان]", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            DGrid.DataSource = _bindingSource;
            PanelEx1.Controls.Add(DGrid);
            DGrid.BringToFront();
            // The Select button is visible only when isSelect is true, which is picking mode.
            BtnSelect.Visible = isSelect;
            objDGrid = DGrid;
            Add_Click += BtnAdd_Click;
            Edit_Click += BtnEdit_Click;
            Delete_Click += BtnDelete_Click;
            Select_Click += BtnSelect_Click;
            // This first search runs before the window handle exists, and SearchAsync checks
            // IsHandleCreated for that case.
            Search();
        }

        protected override void Search()
        {
            // Cancelling the older token makes a search still waiting on the load stop at the
            // IsCancellationRequested check, so its rows never replace newer ones.
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource();
            _ = SearchAsync(TxtSearch.Text.Trim(), _searchToken.Token);
        }

        private async Task SearchAsync(string search, CancellationToken token)
        {
            try
            {
                // The list is read once; Add, Edit and Delete drop it so that the next search reads it again.
                _listData = _listData ?? await PersonTitle.SelectAllAsync(ContextGuid, "", token) ?? new List<PersonTitle>();
                // An empty search keeps every row. Otherwise it is a case-sensitive ordinal
                // substring test on Name, with a null Name treated as empty; for example, "ana"
                // matches "Manager" but not "MANAGER".
                var rows = _listData.Where(q => search == "" || (q.Name ?? "").Contains(search)).ToList();
                // Stops if a newer search has started or the form was closed during the load.
                if (token.IsCancellationRequested || IsDisposed) return;
                // Once a handle exists, BeginInvoke posts the assignment to the UI thread; before
                // that, the binding source is set directly.
                if (IsHandleCreated)
                    BeginInvoke(new Action(() => _bindingSource.DataSource = rows));
                else
                    _bindingSource.DataSource = rows;
            }
            catch (Exception ex)
            {
                // Load or filter errors are only logged, and the grid keeps the rows it had.
                Log.Error(ex, "");
            }
        }

        /// <summary>Asks the title's name and saves the row under it; an empty answer changes nothing.</summary>
        private async Task EditAsync(PersonTitle row)
        {
            var name = await FrmPrompt.ShowDialogAsync(this, ContextGuid, "[عنوان]", Text);
            if (string.IsNullOrWhiteSpace(name)) return;
            row.Name = name.Trim();
            // Only a successful save clears the cache and reloads, which is how a newly added
            // title comes to appear in the grid.
            if (await row.SaveAsync())
            {
                _listData = null;
                Search();
            }
        }

        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // A new title bound to this context goes through the same prompt and save as an
                // edit.
                await EditAsync(new PersonTitle(ContextGuid));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BtnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (CurrentRow != null)
                    await EditAsync(CurrentRow);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens without a current row, or unless the user answers Yes.
                if (CurrentRow == null || MessageBox.Show(this, "[برای حذف کردن مطمئن هستید؟]", Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return;
                if (await CurrentRow.DeleteAsync(default))
                {
                    _listData = null;
                    Search();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sets SelectedRow before closing with OK, so the caller can read the title after the
        /// dialog returns; with no current row, the form stays open.
        /// </summary>
        private void BtnSelect_Click(object sender, EventArgs e)
        {
            if (CurrentRow == null) return;
            SelectedRow = CurrentRow;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
