/*
 * Shows title/value pairs in a two-column grid that is filled on Load. The tax amount comes from
 * the in-memory order, so it reflects unsaved edits. The send-result fields come from the stored
 * report, fetched by the invoice Guid. If the fetch fails, the error is logged and the grid stays
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.factor
{
    /// <summary>
    /// The invoice's tax-service (samaneh moadian) information: its tax amount and what the tax
    /// service answered for it (result, reference number, tax id, send date, error), read from the
    /// saved invoice's report row. An unsaved invoice shows only its tax amount.
    /// </summary>
    public class frmTaxOrderInformation : CacheBaseForm
    {
        private readonly OrderBusiness _order;
        private readonly DataGridView DGrid;

        public frmTaxOrderInformation(string contextGuid, OrderBusiness order, IMenuAccess access) : base(contextGuid)
        {
            _order = order;
            DGrid = ListFormParts.NewGrid(false);
            DGrid.AddBoundColumn(nameof(Row.Title), "عنوان");
            DGrid.AddBoundColumn(nameof(Row.Value), "مقدار");
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "اطلاعات مالیاتی فاکتور", 560, 360);
            Load += frmTaxOrderInformation_Load;
        }

        /// <summary>
        /// A title/value pair, bound to the two columns by property name.
        /// </summary>
        public class Row
        {
            public string Title { get; set; }
            public string Value { get; set; }
        }

        private async void frmTaxOrderInformation_Load(object sender, EventArgs e)
        {
            try
            {
                // The tax row is built first, so it appears even with no report. N0 formats the
                // amount with group separators and no decimals.
                var rows = new List<Row> { new Row { Title = "مبلغ مالیات", Value = _order.Tax.ToString("N0") } };
                // Guid.Empty marks an unsaved invoice, and no report is requested for it.
                var report = _order.Guid == Guid.Empty ? null : await OrderBusiness.GetReportAsync(ContextGuid, _order.Guid);
                if (report != null)
                {
                    rows.Add(new Row { Title = "نتیجه ارسال", Value = report.TaxResult.GetDisplay() });
                    rows.Add(new Row { Title = "شماره مرجع", Value = report.TaxRefrenceNumber });
                    rows.Add(new Row { Title = "شماره مالیاتی", Value = report.TaxOrderId });
                    rows.Add(new Row { Title = "شناسه یکتا", Value = report.TaxUid });
                    // A null send date shows as an empty string. The other report fields are shown
                    // as returned, including null.
                    rows.Add(new Row { Title = "تاریخ ارسال", Value = report.TaxSendDate?.ToString("yyyy/MM/dd HH:mm") ?? "" });
                    rows.Add(new Row { Title = "کد خطا", Value = report.TaxResultErrorCode });
                    rows.Add(new Row { Title = "پیغام", Value = report.TaxResultMessage });
                }
                DGrid.DataSource = rows.ToSortableBindingList();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
