/*
 * Loads the received or paid cheques due between two dates and shows them in a grid with a header
 * that gives their count and total. The header is clicked to raise OnDateChanged, and the owner
 * can then call InitAsync again with new dates.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Assistance.UserControls
{
    /// <summary>
    /// The dashboard's card of the cheques due between two dates: the received ones (IsReceived)
    /// or the paid ones, with their count and sum; its header link asks for other dates
    /// (OnDateChanged).
    /// </summary>
    public class UcChequeCard : UserControl
    {
        private readonly Label _header;
        private readonly DataGridView _grid;

        public bool IsReceived { get; set; } = true;

        public event Action OnDateChanged;

        public UcChequeCard()
        {
            _header = new Label { Dock = DockStyle.Top, Height = 24, Cursor = Cursors.Hand, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            _header.Click += (s, e) => OnDateChanged?.Invoke();
            _grid = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, RightToLeft = RightToLeft.Yes
            };
            // The Fill grid is added before the top-docked header, so the header claims its strip
            // first and the grid takes the rest.
            Controls.Add(_grid);
            Controls.Add(_header);
        }

        public async Task InitAsync(string contextGuid, DateTime? date1, DateTime? date2)
        {
            try
            {
                object list;
                int count;
                decimal sum;
                // IsReceived is read once per call, so changing it takes effect only on the next
                // InitAsync.
                if (IsReceived)
                {
                    var rows = (await ReceptionCheckBusiness.GetAllAsync(contextGuid, new ReceptionChequeFilter { DateFrom = date1, DateTo = date2 }))?.ToList();
                    // A null query result leaves count and sum at 0 and the grid with no data
                    // source.
                    count = rows?.Count ?? 0;
                    sum = rows?.Sum(q => q.Price) ?? 0;
                    // The anonymous property names become the column headers as they are written,
                    // underscore included.
                    list = rows?.Select(q => new { شماره = q.Number, طرف_حساب = q.TafsilName, تاریخ = q.DateSh, مبلغ = q.Price }).ToList();
                }
                else
                {
                    var rows = (await PardakhtCheckShBusiness.GetAllAsync(contextGuid, new PardakhtChequeFilter { DateFrom = date1, DateTo = date2 }))?.ToList();
                    count = rows?.Count ?? 0;
                    sum = rows?.Sum(q => q.Price) ?? 0;
                    // Paid cheques show their due date (DateSarresidSh), while received ones show
                    // DateSh.
                    list = rows?.Select(q => new { شماره = q.Number, طرف_حساب = q.TafsilName, تاریخ = q.DateSarresidSh, مبلغ = q.Price }).ToList();
                }
                var title = PacketParser.Utilities.GetTranslate(IsReceived ? "چک های دریافتی" : "چک های پرداختی");
                if (IsDisposed)
                    return;
                Action show = () =>
                {
                    // For example, two cheques of 1000 and 2500 give "title (2) - 3,500", grouped
                    // as the current culture formats N0.
                    _header.Text = $"{title} ({count}) - {sum:N0}";
                    _grid.DataSource = list;
                };
                // Without a handle, InvokeRequired is false, so the update runs inline.
                if (IsHandleCreated && InvokeRequired)
                    BeginInvoke(show);
                else
                    show();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
