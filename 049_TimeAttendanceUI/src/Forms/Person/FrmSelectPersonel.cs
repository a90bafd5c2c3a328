/*
 * Persons are read once into _listData through Person.GetAllAsync, and each search filters that
 * cached list in memory and binds the result to the grid through _bindingSource. Every Search
 * cancels the previous search's token, so a result is bound only if no newer search started after
 * it. Add and Edit go through OpenAsync to FrmPersonel. Add, Edit and Delete set _listData to null
 * when they succeed, so the following Search reads the list again. Select copies the binding
 * source's current row into SelectedPerson before closing.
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

namespace TimeAttendanceUI.Forms.Person
{
    /// <summary>
    /// The persons' list (the main window's personnel button; the contract, agreed-deduction and department windows pick
    /// a person in it): the search box narrows it by name or code, Add (Insert) and Edit (F7) open the person window
    /// FrmPersonel, Delete removes the person; in picking mode Select (Enter or a double click) closes with OK and
    /// SelectedPerson holds the row's person.
    /// </summary>
    public class FrmSelectPersonel : FrmExtList
    {
        /// <summary>
        /// Kept only to hand on to each FrmPersonel window that Add or Edit opens.
        /// </summary>
        private readonly Font _font;
        private readonly DataGridViewX DGrid = new DataGridViewX();
        private readonly BindingSource _bindingSource = new BindingSource();
        /// <summary>
        /// The cached list of persons; null means the next SearchAsync reads it again.
        /// </summary>
        private List<TimeAttendanceDAL.Dal.DALNENORPerson.Person> _listData;
        /// <summary>
        /// The token of the latest search; a newer Search cancels it, so an older search drops its
        /// result instead of binding it.
        /// </summary>
        private CancellationTokenSource _searchToken;

        public TimeAttendanceDAL.Dal.DALNENORPerson.Person SelectedPerson { get; private set; }

        /// <summary>
        /// The row at the binding source's position, or null when the filtered list is empty.
        /// </summary>
        private TimeAttendanceDAL.Dal.DALNENORPerson.Person CurrentRow => _bindingSource.Current as TimeAttendanceDAL.Dal.DALNENORPerson.Person;

        public FrmSelectPersonel(string contextGuid, Font font) : this(contextGuid, false, font)
        {
        }

        public FrmSelectPersonel(string contextGuid, bool isSelect, Font font) : base(contextGuid)
        {
            _font = font;
            Text = isSelect ? "[انتخاب شخص]" : "[لیست پرسنل]";
            DGrid.Name = "DGrid";
            DGrid.Dock = DockStyle.Fill;
            DGrid.ReadOnly = true;
            DGrid.AllowUserToAddRows = false;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.AutoGenerateColumns = false;
            if (font != null) DGrid.Font = font;
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "CodeTafsil", HeaderText = "[کد]", Width = 90 });
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "FullName", HeaderText = "[نام و نام خانوادگی]", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "CodeMeli", HeaderText = "[کد ملی]", Width = 110 });
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Mob1", HeaderText = "[همراه]", Width = 110 });
            DGrid.DataSource = _bindingSource;
            PanelEx1.Controls.Add(DGrid);
            DGrid.BringToFront();
            BtnSelect.Visible = isSelect;
            // Points the base list form's grid field at this grid.
            objDGrid = DGrid;
            Add_Click += BtnAdd_Click;
            Edit_Click += BtnEdit_Click;
            Delete_Click += BtnDelete_Click;
            Select_Click += BtnSelect_Click;
            // The first search starts in the constructor, before the window has a handle, which is
            // why SearchAsync also sets the data source directly.
            Search();
        }

        protected override void Search()
        {
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource();
            // Not awaited; SearchAsync catches and logs its own exceptions.
            _ = SearchAsync(TxtSearch.Text.Trim(), _searchToken.Token);
        }

        private async Task SearchAsync(string search, CancellationToken token)
        {
            try
            {
                // The list (the active persons) is read once; Add, Edit and Delete drop it so that the next search reads it again.
                _listData = _listData ?? await TimeAttendanceDAL.Dal.DALNENORPerson.Person.GetAllAsync(ContextGuid, new List<int>(), true, token)
                            ?? new List<TimeAttendanceDAL.Dal.DALNENORPerson.Person>();
                // An empty search keeps every row; otherwise a row stays if its name or its
                // CodeTafsil digits contain the text, e.g. "12" keeps code 1203. A null FullName
                // counts as empty.
                var rows = _listData.Where(q => search == "" || (q.FullName ?? "").Contains(search) || q.CodeTafsil.ToString().Contains(search)).ToList();
                if (token.IsCancellationRequested || IsDisposed) return;
                // Control.BeginInvoke throws before the handle exists, so the binding is queued on
                // the window's thread only once the handle is there.
                if (IsHandleCreated)
                    BeginInvoke(new Action(() => _bindingSource.DataSource = rows));
                else
                    _bindingSource.DataSource = rows;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task OpenAsync(TimeAttendanceDAL.Dal.DALNENORPerson.Person person)
        {
            using (var frm = new FrmPersonel(ContextGuid, person, _font, false))
            {
                // Only OK leads to a reload; any other result keeps the cached list. The using
                // block disposes the person window before the reload.
                if (await frm.ShowAsync(this) != DialogResult.OK) return;
            }
            _listData = null;
            Search();
        }

        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                await OpenAsync(new TimeAttendanceDAL.Dal.DALNENORPerson.Person(ContextGuid));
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
                // With no current row, Edit does nothing.
                if (CurrentRow != null)
                    await OpenAsync(CurrentRow);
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
                if (CurrentRow == null || MessageBox.Show(this, "[برای حذف کردن مطمئن هستید؟]", Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                    return;
                // The list is reloaded only when DeleteAsync returns true.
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

        private void BtnSelect_Click(object sender, EventArgs e)
        {
            // With no current row, the window stays open and SelectedPerson keeps its value.
            if (CurrentRow == null) return;
            SelectedPerson = CurrentRow;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
