/*
 * Queries sell orders between two dates, groups them by calendar day and binds one row per day
 * (count and sum) to a grid. A header shows the period and the grand total. InitAsync fills both.
 * The header click and the row double click only raise events; the host decides what to do with
 * them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Assistance.UserControls
{
    /// <summary>
    /// The dashboard's sales by day between two dates (count and sum of the sales invoices); its
    /// header link asks for other dates (OnDateChanged), a double click on a day asks for that
    /// day's invoices (OnFilterChanged).
    /// </summary>
    public class UcOrderChart : UserControl
    {
        /// <summary>
        /// Its text is rewritten on every InitAsync.
        /// </summary>
        private readonly Label _header;
        private readonly DataGridView _grid;

        public event Action OnDateChanged;
        public event Action<OrderFilter> OnFilterChanged;

        public UcOrderChart()
        {
            _header = new Label { Dock = DockStyle.Top, Height = 24, Cursor = Cursors.Hand, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            _header.Click += (s, e) => OnDateChanged?.Invoke();
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RightToLeft = RightToLeft.Yes
            };
            _grid.CellDoubleClick += (s, e) =>
            {
                if (e.RowIndex >= 0 && _grid.Rows[e.RowIndex].DataBoundItem is Row row)
                    OnFilterChanged?.Invoke(new OrderFilter { FactorType = Document.Sell, DateFrom = row.Day, DateTo = row.Day.AddDays(1).AddSeconds(-1) });
            };
            // The Fill grid is added before the Top header, so the header keeps its strip and the
            // grid takes the rest; in the reverse order the grid would cover the header.
            Controls.Add(_grid);
            Controls.Add(_header);
        }

        public async Task InitAsync(string contextGuid, DateTime date1, DateTime date2)
        {
            try
            {
                var orders = await OrderBusiness.GetAllAsync(contextGuid, EnSystem.Accounting,
                    new OrderFilter { FactorType = Document.Sell, DateFrom = date1, DateTo = date2 });
                // q.Date.Date drops the time of day, so all orders on one day fall into a single
                // group. A null result gives no rows.
                var rows = (orders ?? Enumerable.Empty<OrderReportBusiness>())
                    .GroupBy(q => q.Date.Date).OrderBy(g => g.Key)
                    .Select(g => new Row { Day = g.Key, DaySh = PacketParser.Calendar.MiladiToShamsi(g.Key), Count = g.Count(), Sum = g.Sum(q => q.Sum) })
                    .ToList();
                // Skips the UI update when the control was disposed during the query.
                if (IsDisposed)
                    return;
                Action show = () =>
                {
                    // The total adds up the day sums, which equals the sum of all returned orders,
                    // formatted without decimals.
                    _header.Text = $"{PacketParser.Utilities.GetTranslate("فروش")} {PacketParser.Calendar.MiladiToShamsi(date1)} - {PacketParser.Calendar.MiladiToShamsi(date2)}: {rows.Sum(q => q.Sum):N0}";
                    _grid.DataSource = rows;
                    // Day is hidden but stays in Row, because the double click builds its filter
                    // from it.
                    if (_grid.Columns[nameof(Row.Day)] is DataGridViewColumn c)
                        c.Visible = false;
                };
                if (IsHandleCreated && InvokeRequired)
                    BeginInvoke(show);
                else
                    show();
            }
            catch (Exception ex)
            {
                // Only logged; the header and grid keep their old content.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// DisplayName attributes become the grid's column headers.
        /// </summary>
        private sealed class Row
        {
            public DateTime Day { get; set; }
            [System.ComponentModel.DisplayName("روز")] public string DaySh { get; set; }
            [System.ComponentModel.DisplayName("تعداد")] public int Count { get; set; }
            [System.ComponentModel.DisplayName("جمع")] public decimal Sum { get; set; }
        }
    }
}
