/*
 * A grid control lists the active places (RoomFilter with Status true) by title, hall, capacity
 * and state, keeping only those whose capacity reaches a minimum. Init stores the context and
 * starts a background load with the current PeopleCount. Each SetPeopleCountAsync call reloads
 * from PlacementBusiness and filters the result again. The filtered list reaches the grid on the
 * UI thread through BeginInvoke once the control's handle exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting.Bill;
using EntityCache.Business.Accounting.Bill.Reports;
using PacketParser.Filters.Hotel;
using Serilog;

namespace AccountingUi.Sell_.Forms.Placement
{
    /// <summary>
    /// The sale panel's table/place view: the active places, narrowed to those that seat at least
    /// the given number of people (0 shows all).
    /// </summary>
    public class UcPlacement : UserControl
    {
        private readonly DataGridView _grid;
        /// <summary>
        /// The last unfiltered load, with null entries removed.
        /// </summary>
        private List<PlacementReportsBusiness> _all = new List<PlacementReportsBusiness>();
        private string _contextGuid;

        public UcPlacement()
        {
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AutoGenerateColumns = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RightToLeft = RightToLeft.Yes, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PlacementReportsBusiness.TitleForDisplay), HeaderText = "عنوان" });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PlacementReportsBusiness.HallName), HeaderText = "سالن" });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PlacementReportsBusiness.ItemCount), HeaderText = "ظرفیت" });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PlacementReportsBusiness.StateForDisplay), HeaderText = "وضعیت" });
            Controls.Add(_grid);
        }

        public int PeopleCount { get; private set; }

        public void Init(string contextGuid)
        {
            _contextGuid = contextGuid;
            // The load runs off the UI thread and is not awaited; its exceptions are logged inside
            // SetPeopleCountAsync. Until a count is set, PeopleCount is 0, so every place is
            // shown.
            Task.Run(() => SetPeopleCountAsync(PeopleCount, default));
        }

        public async Task SetPeopleCountAsync(int count, CancellationToken token)
        {
            try
            {
                // The count is stored before the context check, so a call made before Init still
                // records the filter, and Init then loads with it.
                PeopleCount = count;
                if (string.IsNullOrEmpty(_contextGuid))
                    return;
                var list = await PlacementBusiness.GetAllAsync(_contextGuid, new RoomFilter { Status = true }, token);
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                _all = list?.Where(q => q != null).ToList() ?? new List<PlacementReportsBusiness>();
                // Example: count 4 with capacities 2, 4 and 6 shows the places of 4 and 6; a count
                // of 0 or below shows all.
                var shown = count <= 0 ? _all : _all.Where(q => q.ItemCount >= count).ToList();
                // BeginInvoke needs a window handle, so before one exists the data source is set
                // directly.
                if (IsHandleCreated)
                    BeginInvoke(new Action(() => _grid.DataSource = shown));
                else
                    _grid.DataSource = shown;
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
    }
}
