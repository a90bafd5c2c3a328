/*
 * Loads the active depot transfers dated between the two dates given to the constructor and shows
 * them in a read-only grid, newest first. The constructor builds the grid and window, and OnLoad
 * fetches the rows once, maps each to a display Row with its date converted to the Shamsi
 * calendar, and binds the list. Escape closes the form.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Products.Enteghal
{
    /// <summary>
    /// The transfers of goods between depots (انتقال کالا) between two dates, newest first: number, date,
    /// receiver, driver, description, quantity, amount and voucher number.
    /// </summary>
    public class FRMEnteghalMain : AccountingBaseForm
    {
        private readonly DateTime _date1;
        private readonly DateTime _date2;
        private readonly DataGridView DGrid;

        public IMenuAccess Access { get; }

        public FRMEnteghalMain(string contextGuid, IMenuAccess access, DateTime date1, DateTime date2) : base(contextGuid)
        {
            Access = access;
            _date1 = date1;
            _date2 = date2;
            DGrid = ListFormParts.NewGrid();
            // Runs after every binding, so each decimal column, here only SumPrice, shows with
            // group separators and no decimals. SumQuantity is a double and keeps the default
            // format.
            DGrid.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn column in DGrid.Columns)
                    if (column.ValueType == typeof(decimal))
                        column.DefaultCellStyle.Format = "N0";
            };
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "لیست انتقال کالا", 900, 520);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        /// <summary>
        /// async void, so the fetch runs after the window appears and any failure ends in the catch
        /// below instead of reaching the caller.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // Status = true asks the business layer for active transfers only.
                var list = await DepEnteghalBusiness.GetAllAsync(ContextGuid, new DepEnteghalFilter { DateFrom = _date1, DateTo = _date2, Status = true }, CancellationToken.None);
                // The form may be closed while the query is awaited, and a disposed grid must not
                // be bound.
                if (IsDisposed)
                    return;
                // A null result binds an empty grid. Rows are sorted by the Gregorian Date before
                // it is turned into a Shamsi string, so the order stays chronological.
                DGrid.DataSource = (list ?? Enumerable.Empty<DepEnteghalReportBusiness>()).OrderByDescending(q => q.Date)
                    .Select(q => new Row
                    {
                        Number = q.Number, DateSh = PacketParser.Calendar.MiladiToShamsi(q.Date), ReceiverName = q.ReceiverName, DriverName = q.DriverName,
                        Description = q.Description, SumQuantity = q.SumQuantity, SumPrice = q.SumPrice, SanadNo = q.SanadNo
                    }).ToList();
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the grid stays empty.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Bound through DataSource, so each DisplayName becomes the column header.
        /// </summary>
        private sealed class Row
        {
            [DisplayName("شماره")] public int Number { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("تحویل گیرنده")] public string ReceiverName { get; set; }
            [DisplayName("راننده")] public string DriverName { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
            [DisplayName("مقدار")] public double SumQuantity { get; set; }
            [DisplayName("مبلغ")] public decimal SumPrice { get; set; }
            [DisplayName("شماره سند")] public int SanadNo { get; set; }
        }
    }
}
