/*
 * User control that shows stock balance rows (StockSum) in a grid whose columns are generated from
 * the bound type's properties.
 */
using BackUpDLL;
using CheckPrint;
using CheckRPT;
using EntityCache.Services;
using PacketParser.ResponseObject.DataSetObject.Accounting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Serilog;
using Stimulsoft.Report;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AccountingUi.Report.ReportGenarator.Forms
{
    public partial class SimpleStuffReceiptIssue3 : UserControl
    {
        public List<ReportTitleCode> ReportTitleCode { set; private get; }
        public List<StockSum> AccStockBalances { get; set; }

        IStockService stockService;
        private bool IsSingleReport=false;
        /// <summary>
        /// Leaves the grid empty; set AccStockBalances, then call LoadToPanel to show data.
        /// </summary>
        public SimpleStuffReceiptIssue3()
        {
            InitializeComponent();

        }

        public SimpleStuffReceiptIssue3(bool singleReport
            ,List<StockSum> stockSum
            ,List<ReportTitleCode> reportTitleCode
        ) {
            ReportTitleCode = reportTitleCode;
            InitializeComponent();
            IsSingleReport=true;
            AccStockBalances = stockSum;
            // Must come after InitializeComponent, which creates the binding source this fills.
            LoadToPanel();
            IReportTitle reportTitle = ReportManipulation.ReportSource((StrReport.AccStockBalance-1).ToString(), false);
            if (reportTitle == null)
            {
                return;
            }
        }
        public void LoadToPanel()
        {

            // Replaces the designer's typeof(StockSum) source with the list; a List raises no
            // change events, so call again after editing it.
            StuffAccountItemBindingSource.DataSource =AccStockBalances;
        }
    }
}
