/*
 * Shows departments in a read-only grid fed through a BindingSource and filters them by the search
 * box. Search cancels any earlier search and starts SearchAsync, which reads the full list once
 * into _listData, filters it by name and hands the rows to the UI thread. Add and Edit open
 * frmDepartment; when it returns OK, the cached list is dropped and the search runs again. In
 * picking mode, Select stores the current row's Guid in DepartmentGuid and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business.Attendance;
using FormCustom;
using Serilog;

namespace TimeAttendanceUI.Departments
{
    /// <summary>
    /// The departments' list (the main window's department menu, the person window's department picker): the search box
    /// narrows it by name, Add (Insert) and Edit (F7) open the department window frmDepartment; in picking mode Select
    /// (Enter or a double click) closes with OK and DepartmentGuid holds the row's department.
    /// </summary>
    public class frmDepartmentList : FrmExtList
    {
        private readonly DataGridViewX DGrid = new DataGridViewX();
        private readonly BindingSource _bindingSource = new BindingSource();
        private List<AttDepartmentBusiness> _listData;
        /// <summary>
        /// Belongs to the newest search; each Search cancels the one before, so a slow earlier read
        /// cannot replace newer rows.
        /// </summary>
        private CancellationTokenSource _searchToken;

        public Guid DepartmentGuid { get; private set; }

        private AttDepartmentBusiness SelectedRow => _bindingSource.Current as AttDepartmentBusiness;

        public frmDepartmentList(string contextGuid, bool isSelect) : base(contextGuid)
        {
            Text = isSelect ? "[انتخاب واحد سازمانی]" : "[لیست واحدهای سازمانی]";
            DGrid.Name = "DGrid";
            DGrid.Dock = DockStyle.Fill;
            DGrid.ReadOnly = true;
            DGrid.AllowUserToAddRows = false;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Only the two columns declared below are shown, bound by property name.
            DGrid.AutoGenerateColumns = false;
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(AttDepartmentBusiness.Name), HeaderText = "[نام]", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            DGrid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = nameof(AttDepartmentBusiness.Status), HeaderText = "[فعال]", Width = 60 });
            DGrid.DataSource = _bindingSource;
            PanelEx1.Controls.Add(DGrid);
            DGrid.BringToFront();
            BtnSelect.Visible = isSelect;
            BtnDelete.Enabled = false;
            objDGrid = DGrid;
            Add_Click += BtnAdd_Click;
            Edit_Click += BtnEdit_Click;
            Select_Click += BtnSelect_Click;
            // The first search starts before the window's handle exists, so SearchAsync may set
            // the data source directly.
            Search();
        }

        protected override void Search()
        {
            _searchToken?.Cancel();
            _searchToken = new CancellationTokenSource();
            _ = SearchAsync(TxtSearch.Text.Trim(), _searchToken.Token);
        }

        private async Task SearchAsync(string search, CancellationToken token)
        {
            try
            {
                // The list is read once; Add and Edit drop it so that the next search reads it again.
                _listData = _listData ?? (await AttDepartmentBusiness.GetAllAsync(ContextGuid, null, token))?.ToList()
                            ?? new List<AttDepartmentBusiness>();
                // An empty search keeps every row; Contains is case-sensitive, and a null name is
                // treated as "" so it matches only the empty search.
                var rows = _listData.Where(q => search == "" || (q.Name ?? "").Contains(search)).ToList();
                // Results of a cancelled search or a closed window are discarded.
                if (token.IsCancellationRequested || IsDisposed) return;
                // BeginInvoke needs a window handle, so before one exists the rows are assigned
                // directly.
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

        private async Task OpenAsync(AttDepartmentBusiness department)
        {
            var frm = new frmDepartment(ContextGuid, department);
            if (await frm.ShowAsync(this) == DialogResult.OK)
            {
                // Clearing the cache makes the next SearchAsync call GetAllAsync again, so the
                // change appears.
                _listData = null;
                Search();
            }
        }

        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // A new department starts active.
                await OpenAsync(new AttDepartmentBusiness(ContextGuid) { Status = true });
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
                if (SelectedRow != null)
                    await OpenAsync(SelectedRow);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BtnSelect_Click(object sender, EventArgs e)
        {
            // With no current row nothing happens and the list stays open.
            if (SelectedRow == null) return;
            DepartmentGuid = SelectedRow.Guid;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
