/*
 * Fills a read-only grid with the bank accounts, including their balance, or with the cash boxes,
 * and turns menu picks and double-clicks into events that carry the selected row's Guid. InitAsync
 * runs the query and projects each account into the private Row type. It then binds the result on
 * the UI thread and hides the Guid column. Raise later reads that Guid back from the bound Row of
 * the current grid row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Assistance.UserControls
{
    /// <summary>
    /// The dashboard's card of the banks (IsBank) or of the cash boxes: each account with its
    /// balance; its menu opens the account's turnover of today, of the last 30 days or of all time
    /// (the events carry the account's detail-account Guid).
    /// </summary>
    public class UcCard : UserControl
    {
        private readonly DataGridView _grid;

        public bool IsBank { get; set; }

        public event Action<Guid> TodayGardeshEvent;
        public event Action<Guid> Last30GardeshEvent;
        public event Action<Guid> AllGardeshEvent;

        public UcCard()
        {
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RightToLeft = RightToLeft.Yes
            };
            var menu = new ContextMenuStrip { RightToLeft = RightToLeft.Yes };
            menu.Items.Add(PacketParser.Utilities.GetTranslate("گردش امروز"), null, (s, e) => Raise(TodayGardeshEvent));
            menu.Items.Add(PacketParser.Utilities.GetTranslate("گردش 30 روز اخیر"), null, (s, e) => Raise(Last30GardeshEvent));
            menu.Items.Add(PacketParser.Utilities.GetTranslate("گردش کل"), null, (s, e) => Raise(AllGardeshEvent));
            _grid.ContextMenuStrip = menu;
            // A double-click on the header row has RowIndex -1 and is ignored; a double-click on
            // any data row opens the all-time turnover.
            _grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Raise(AllGardeshEvent); };
            Controls.Add(_grid);
        }

        private void Raise(Action<Guid> handler)
        {
            // Nothing is raised when there is no current row, when its bound item is not a Row, or
            // when no handler is attached.
            if (_grid.CurrentRow?.DataBoundItem is Row row)
                handler?.Invoke(row.Guid);
        }

        public async Task InitAsync(string contextGuid, int height)
        {
            try
            {
                IEnumerable<Row> rows;
                // IsBank is read only here, so it must be set before InitAsync. A null result from
                // either query gives an empty grid.
                if (IsBank)
                    rows = (await BankBusiness.GetAllAsync(contextGuid, EnSystem.Accounting, mojodi: true) ?? Enumerable.Empty<BankBusiness>())
                        .Select(q => new Row { Guid = q.Guid, Name = q.Name, Account = q.Account });
                else
                    rows = (await SandoghBusiness.GetAllAsync(contextGuid, EnSystem.Accounting) ?? Enumerable.Empty<SandoghBusiness>())
                        .Select(q => new Row { Guid = q.Guid, Name = q.Name, Account = q.Account });
                // DataSource needs a list, so the lazy Select is materialized here before it is
                // handed to the UI thread.
                var list = rows.ToList();
                BeginInvokeIfAlive(() =>
                {
                    // A height of zero or less keeps the control's current height.
                    if (height > 0)
                        Height = height;
                    _grid.DataSource = list;
                    // The column takes its name from the Row property. It is hidden from view but
                    // still bound, so Raise can read the Guid.
                    if (_grid.Columns[nameof(Row.Guid)] is DataGridViewColumn c)
                        c.Visible = false;
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BeginInvokeIfAlive(Action action)
        {
            if (IsDisposed)
                return;
            if (IsHandleCreated && InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        /// <summary>
        /// The grid's generated columns take their headers from the DisplayName attributes.
        /// </summary>
        private sealed class Row
        {
            public Guid Guid { get; set; }
            [System.ComponentModel.DisplayName("نام")] public string Name { get; set; }
            [System.ComponentModel.DisplayName("مانده")] public decimal Account { get; set; }
        }
    }
}
