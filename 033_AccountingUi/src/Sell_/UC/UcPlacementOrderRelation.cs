/*
 * Shows a context's placement-order relations in a read-only, right-to-left grid and turns a
 * double click or Enter on a row into an edit request carrying that row's order Guid. InitAsync
 * fetches the list and binds it, moving to the UI thread when the control already has a window
 * handle. The six fixed columns read the bound items' properties by name, so RequestEdit can cast
 * the current row back to its item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.OrderDepot.OpenInvoices;
using Serilog;

namespace AccountingUi.Sell_.UC
{
    /// <summary>
    /// The sale panel's open-invoice list: orders tied to a place. A double click (or Enter) asks the
    /// host to open the order for editing.
    /// </summary>
    public class UcPlacementOrderRelation : UserControl
    {
        private readonly DataGridView _grid;

        public event Func<Guid, Task> OnEditRequest;
        public event Action OnSettlement;

        public UcPlacementOrderRelation()
        {
            // AutoGenerateColumns is off, so only the six columns added below appear, whatever
            // else the bound type exposes.
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AutoGenerateColumns = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RightToLeft = RightToLeft.Yes, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PlacementOrderRelationReportBusiness.PlacementTitle), HeaderText = "محل" });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PlacementOrderRelationReportBusiness.Id2ForDisplay), HeaderText = "شماره" });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PlacementOrderRelationReportBusiness.DateSh), HeaderText = "تاریخ" });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PlacementOrderRelationReportBusiness.TafsilName), HeaderText = "طرف حساب" });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PlacementOrderRelationReportBusiness.TotalSum), HeaderText = "جمع" });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PlacementOrderRelationReportBusiness.Remain), HeaderText = "مانده" });
            // RowIndex is -1 for the header row, so double-clicking a column header raises no edit
            // request.
            _grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) RequestEdit(); };
            _grid.KeyDown += (s, e) => { if (e.KeyCode == Keys.Return) { e.Handled = true; RequestEdit(); } };
            Controls.Add(_grid);
        }

        public async Task InitAsync(string contextGuid)
        {
            try
            {
                // A null result becomes an empty list, so the grid then shows no rows instead of
                // keeping an earlier list.
                var list = (await PlacementOrderRelationBusiness.GetAllAsync(contextGuid, null, null))?.ToList()
                           ?? new List<PlacementOrderRelationReportBusiness>();
                // The control may be disposed while the fetch is awaited, and binding then would
                // touch a disposed grid.
                if (IsDisposed)
                    return;
                // With a handle, BeginInvoke queues the binding on the UI thread in case the await
                // resumed elsewhere; without one, it is set directly.
                if (IsHandleCreated)
                    BeginInvoke(new Action(() => _grid.DataSource = list));
                else
                    _grid.DataSource = list;
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }

        private void RequestEdit()
        {
            // With no current row or no subscriber nothing happens; otherwise the row's OrderGuid
            // goes to every subscribed handler.
            if (_grid.CurrentRow?.DataBoundItem is PlacementOrderRelationReportBusiness item)
                OnEditRequest?.Invoke(item.OrderGuid);
        }
    }
}
