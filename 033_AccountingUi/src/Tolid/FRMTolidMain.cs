/*
 * Lists the production documents dated between the two given dates in a read-only grid. The query
 * runs once, when the form loads, and its result is projected into Row objects, whose display
 * names become the column headers. Escape closes the form.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Tolid;
using FormCustom;
using Serilog;

namespace AccountingUi.Tolid
{
    /// <summary>
    /// The production documents (تولید) between two dates, newest first: number, date, description, voucher number
    /// and state, and the sums of materials, products and costs.
    /// </summary>
    public class FRMTolidMain : AccountingBaseForm
    {
        private readonly DateTime _date1;
        private readonly DateTime _date2;
        private readonly DataGridView DGrid;

        public IMenuAccess Access { get; }

        public FRMTolidMain(string contextGuid, DateTime date1, DateTime date2, IMenuAccess access) : base(contextGuid)
        {
            _date1 = date1;
            _date2 = date2;
            Access = access;
            DGrid = ListFormParts.NewGrid();
            // Column types are known only after binding. Every decimal sum column then shows with
            // thousands separators and no decimals, so 1234567.5 displays as 1,234,568.
            DGrid.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn column in DGrid.Columns)
                    if (column.ValueType == typeof(decimal))
                        column.DefaultCellStyle.Format = "N0";
            };
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "لیست تولید", 900, 520);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var list = await TolidBusiness.GetAllReportAsync(ContextGuid, _date1, _date2);
                // The form can be closed while the query is still awaited, so the grid is not
                // touched after disposal.
                if (IsDisposed)
                    return;
                // A null result binds an empty list. Sorting uses DateM rather than the DateSh
                // text, so newest first follows the real date. SanadStName becomes the SanadSt
                // column.
                DGrid.DataSource = (list ?? Enumerable.Empty<TolidReportBusiness>()).OrderByDescending(q => q.DateM)
                    .Select(q => new Row
                    {
                        Id2 = q.Id2, DateSh = q.DateSh, Description = q.Description, SanadNo = q.SanadNo, SanadSt = q.SanadStName,
                        SumMavad = q.SumMavad, SumMahsol = q.SumMahsol, SumHazine = q.SumHazine
                    }).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Only these properties become grid columns, each headed by its DisplayName.
        /// </summary>
        private sealed class Row
        {
            [DisplayName("شماره")] public int Id2 { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
            [DisplayName("شماره سند")] public int SanadNo { get; set; }
            [DisplayName("وضعیت سند")] public string SanadSt { get; set; }
            [DisplayName("جمع مواد")] public decimal SumMavad { get; set; }
            [DisplayName("جمع محصول")] public decimal SumMahsol { get; set; }
            [DisplayName("جمع هزینه")] public decimal SumHazine { get; set; }
        }
    }
}
