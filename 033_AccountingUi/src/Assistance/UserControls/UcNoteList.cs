/*
 * Loads notes for one context through NoteBusiness, filtered by two dates, then sorts, trims and
 * binds them to a read-only grid. SetContextAsync is the only entry point. The binding step goes
 * through BeginInvoke when the handle exists and the call comes from another thread; otherwise it
 * runs directly.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting.Note;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Assistance.UserControls
{
    /// <summary>
    /// The dashboard's notes due between two dates, the nearest first, at most count of them; a
    /// double click opens one (OnNoteSelected), and OnBindComleted reports how many were found.
    /// </summary>
    public class UcNoteList : UserControl
    {
        /// <summary>
        /// Only child control; each SetContextAsync call replaces its DataSource.
        /// </summary>
        private readonly DataGridView _grid;

        public event Action<Guid> OnNoteSelected;
        /// <summary>
        /// Reports every note the query returned, before the count limit: 12 found with count 5
        /// shows 5 rows and reports 12.
        /// </summary>
        public event Action<int> OnBindComleted;

        public UcNoteList()
        {
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RightToLeft = RightToLeft.Yes
            };
            _grid.CellDoubleClick += (s, e) =>
            {
                // RowIndex -1 is the header row, and the type check ignores rows not bound to Row.
                if (e.RowIndex >= 0 && _grid.Rows[e.RowIndex].DataBoundItem is Row row)
                    OnNoteSelected?.Invoke(row.Guid);
            };
            Controls.Add(_grid);
        }

        public async Task SetContextAsync(string contextGuid, int count, DateTime date1, DateTime date2)
        {
            try
            {
                // The query cannot be cancelled, so the IsDisposed check below covers a control
                // closed while waiting.
                var notes = await NoteBusiness.GetAllAsync(contextGuid, PacketParser.Entities.EnSystem.Accounting, new NoteFilter { Date1 = date1, Date2 = date2 }, CancellationToken.None);
                // A null result counts as empty, so the grid is cleared and 0 is reported.
                var all = notes?.ToList() ?? new System.Collections.Generic.List<NoteBusiness>();
                // Notes without DateSarResidM sort last through MaxValue; a negative count is
                // clamped, so count -3 takes 0 rows.
                var rows = all.OrderBy(q => q.DateSarResidM ?? System.DateTime.MaxValue).Take(Math.Max(count, 0))
                    .Select(q => new Row { Guid = q.Guid, Title = q.Title, Date = q.DateSarResidSh })
                    .ToList();
                if (IsDisposed)
                    return;
                Action show = () =>
                {
                    _grid.DataSource = rows;
                    if (_grid.Columns[nameof(Row.Guid)] is DataGridViewColumn c)
                        c.Visible = false;
                    OnBindComleted?.Invoke(all.Count);
                };
                if (IsHandleCreated && InvokeRequired)
                    BeginInvoke(show);
                else
                    show();
            }
            catch (Exception ex)
            {
                // Only logged; the grid keeps its previous rows and OnBindComleted is not raised.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// DisplayName attributes become the grid's column headers.
        /// </summary>
        private sealed class Row
        {
            public Guid Guid { get; set; }
            [System.ComponentModel.DisplayName("عنوان")] public string Title { get; set; }
            [System.ComponentModel.DisplayName("سررسید")] public string Date { get; set; }
        }
    }
}
