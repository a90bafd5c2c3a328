/*
 * Lists each person's most recent contract, taken from the contract cache, when it ended before
 * today. The constructor builds a four-column grid, and Load starts LoadDataAsync. LoadDataAsync
 * reads the cache off the UI thread, filters it through Ended, and fills the grid rows with dates
 * converted by Calendar.MiladiToCalture. Escape closes the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser;
using Serilog;
using TimeAttendanceDAL;
using TimeAttendanceDAL.Dal.DALNENORGharardad;

namespace TimeAttendanceUI.Forms.Gharardads
{
    /// <summary>
    /// The expired contracts (the main window's button, and at its start when the setting ViewEndedGharardad is on):
    /// each person's last contract whose end date has passed, from the contract cache, the longest expired first.
    /// </summary>
    public class FrmEndedGharardad : CacheBaseForm
    {
        /// <summary>
        /// Only LoadDataAsync fills this grid; the user cannot add or edit rows.
        /// </summary>
        internal readonly DataGridView DGrid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        public FrmEndedGharardad(string contextGuid, Font font) : base(contextGuid, false)
        {
            // A null font keeps the form's default font.
            Font = font ?? Font;
            Text = "قراردادهای منقضی";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            // KeyPreview lets the form's KeyDown see Escape even while the grid has focus.
            KeyPreview = true;
            ClientSize = new Size(640, 420);
            DGrid.Columns.Add("DGNo", "شماره قرارداد");
            DGrid.Columns.Add("DGName", "نام و نام خانوادگی");
            DGrid.Columns.Add("DGStart", "تاریخ شروع");
            DGrid.Columns.Add("DGEnd", "تاریخ پایان");
            Controls.Add(DGrid);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            Load += async (s, e) => await LoadDataAsync();
        }

        /// <summary>Each person's last contract (the latest end date) when it ended before the day given.</summary>
        public static List<GharardadNew> Ended(IEnumerable<GharardadNew> contracts, DateTime today) =>
            (contracts ?? Enumerable.Empty<GharardadNew>())
            .GroupBy(q => q.PersonId)
            .Select(g => g.OrderByDescending(q => q.DateFinishM).First())
            .Where(q => q.DateFinishM.Date < today.Date)
            .OrderBy(q => q.DateFinishM)
            .ToList();

        private async Task LoadDataAsync()
        {
            try
            {
                // The cache is read on a thread-pool thread, and the await resumes on the UI
                // thread before the grid is touched.
                var contracts = await Task.Run(() => CacheGharardads.Instance(ContextGuid).Gharardads);
                // If the form was closed during the wait, the rows are skipped.
                if (IsDisposed) return;
                DGrid.Rows.Clear();
                // Example: a person has contracts that ended two months ago and five days ago.
                // Only the later one is considered, and it is listed because it ended before
                // today. A contract ending today is not listed.
                foreach (var contract in Ended(contracts, DateTime.Now))
                    DGrid.Rows.Add(contract.No, contract.FullName, Calendar.MiladiToCalture(contract.DateStartM),
                        Calendar.MiladiToCalture(contract.DateFinishM));
            }
            catch (Exception ex)
            {
                // Errors are only logged, so the grid keeps whatever it held before.
                Log.Error(ex, "");
            }
        }
    }
}
