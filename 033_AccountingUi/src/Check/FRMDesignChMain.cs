/*
 * Shows received cheques whose status is vagozarshode, sorted by place and then by date, and
 * builds the assignment report from the same cheques. ReadAsync stores the full business objects
 * in _list and returns a display-only projection for the grid. Both buttons call NewReportAsync,
 * which gives a fresh report object the current contents of _list. So the report holds whatever
 * the last read loaded.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Filters;
using PrintV6;

namespace AccountingUi.Check
{
    /// <summary>
    /// The cheque assignment form (طراحی فرم واگذاری چک), the sheet handed to a bank with the received cheques assigned
    /// to it: the cheques now assigned are listed, Design opens the form's layout with them as its data and Preview
    /// shows the form.
    /// </summary>
    public class FRMDesignChMain : ListWindowBase
    {
        /// <summary>
        /// Starts empty, so a report built before the first read has no rows.
        /// </summary>
        private List<ReceptionCheckReportBusiness> _list = new List<ReceptionCheckReportBusiness>();

        public FRMDesignChMain(string contextGuid)
            : base(contextGuid, "طراحی فرم واگذاری چک", 800, 450, centerParent: false, autoColumns: true)
        {
            // Each click builds a new report object; design and preview do not share one instance.
            AddButton("طراحی", async () => await (await NewReportAsync()).DesignAsync());
            AddButton("پیش نمایش", async () => await (await NewReportAsync()).PrintPreviewAsync(this));
        }

        protected override async Task<IList> ReadAsync()
        {
            // A null result becomes an empty list; the place-then-date order is the one both grid
            // and report use.
            _list = (await ReceptionCheckBusiness.GetAllAsync(ContextGuid, new ReceptionChequeFilter { Status = ENUMCheck.vagozarshode }))?
                .OrderBy(q => q.Place).ThenBy(q => q.Date).ToList() ?? new List<ReceptionCheckReportBusiness>();
            return _list.Select(q => new Row
            {
                Number = q.Number,
                Bank = q.BankName,
                Party = q.TafsilName,
                DueDate = q.DateSh,
                Price = q.Price,
                Place = q.Place,
                DateToPlace = q.DateToPlaceSh
            }).ToList();
        }

        private async Task<ReportGenerator> NewReportAsync()
        {
            var report = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.ChequeVagozari);
            // The report receives the full business objects rather than the grid Rows, copied into
            // a new object list.
            report.ListData = _list.Cast<object>().ToList();
            return report;
        }

        private sealed class Row
        {
            [DisplayName("شماره چک")] public string Number { get; set; }
            [DisplayName("بانک")] public string Bank { get; set; }
            [DisplayName("طرف حساب")] public string Party { get; set; }
            [DisplayName("سررسید")] public string DueDate { get; set; }
            [DisplayName("مبلغ")] public decimal Price { get; set; }
            [DisplayName("واگذار شده به")] public string Place { get; set; }
            [DisplayName("تاریخ واگذاری")] public string DateToPlace { get; set; }
        }
    }
}
