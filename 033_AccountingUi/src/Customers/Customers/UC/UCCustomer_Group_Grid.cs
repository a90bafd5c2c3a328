/*
 * Shows the persons' groups in a one-column grid and reports which group is chosen. ContextGuid
 * must be set before LoadAsync, which binds an "all" row of Guid.Empty followed by the groups
 * sorted by name. Moving the current cell raises GroupSelectEvent only while the grid has focus,
 * and Enter raises GotoNextControl.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Customers.Customers.UC
{
    /// <summary>
    /// The persons' groups beside the persons list: "all" first, then each active group (CusGroupBusiness). Choosing a
    /// row raises GroupSelectEvent with its Guid (empty for all); Enter on a row hands the focus on (GotoNextControl).
    /// </summary>
    public class UCCustomer_Group_Grid : UserControl
    {
        public delegate void GotoNextControlEventHandler(object sender, EventArgs e);

        private readonly DataGridView _grid;

        public event Action<object, Guid> GroupSelectEvent;
        public event GotoNextControlEventHandler GotoNextControl;

        public string ContextGuid { get; set; }

        /// <summary>The chosen group (Guid.Empty: all groups).</summary>
        public Guid SelectedGroupGuid => _grid.CurrentRow?.DataBoundItem is Row row ? row.Guid : Guid.Empty;

        public Color SelectionBackColor
        {
            get => _grid.DefaultCellStyle.SelectionBackColor;
            set => _grid.DefaultCellStyle.SelectionBackColor = value;
        }

        public UCCustomer_Group_Grid()
        {
            _grid = AccountingUi.UC.ListFormParts.NewGrid(false);
            _grid.RowHeadersVisible = false;
            _grid.ColumnHeadersVisible = false;
            _grid.AddBoundColumn(nameof(Row.Name), "گروه");
            _grid.CurrentCellChanged += (s, e) =>
            {
                // Without the focus check, rebinding in LoadAsync while the grid is unfocused
                // could move the current cell and report a selection the user never made.
                if (_grid.Focused)
                    GroupSelectEvent?.Invoke(this, SelectedGroupGuid);
            };
            _grid.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter)
                    return;
                // Marking the key handled keeps the grid's own Enter handling from moving down a
                // row, so Enter only hands the focus on.
                e.Handled = true;
                GotoNextControl?.Invoke(this, EventArgs.Empty);
            };
            Controls.Add(_grid);
        }

        /// <summary>Reads the groups of the context again.</summary>
        public async Task LoadAsync()
        {
            try
            {
                // With no context nothing is read, and the rows already shown stay.
                if (string.IsNullOrEmpty(ContextGuid))
                    return;
                var groups = await CusGroupBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, true, false);
                var rows = new List<Row> { new Row { Guid = Guid.Empty, Name = PacketParser.Utilities.GetTranslate("همه گروه ها") } };
                // Null groups leave only the "all" row; groups named B and A give the rows all, A,
                // B.
                rows.AddRange((groups ?? Enumerable.Empty<CusGroupBusiness>()).OrderBy(q => q.Name).Select(q => new Row { Guid = q.Guid, Name = q.Name }));
                // The control may be disposed during the await, and binding then would touch a
                // disposed grid.
                if (IsDisposed)
                    return;
                _grid.DataSource = rows;
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the grid keeps its previous rows.
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            public Guid Guid { get; set; }
            public string Name { get; set; }
        }
    }
}
