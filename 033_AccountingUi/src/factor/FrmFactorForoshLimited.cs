/*
 * Lists sales invoices filtered by one tax-system step. The constructor fixes the step and builds
 * the window from shared list-form parts, and OnLoad then runs a single query whose orders are
 * projected into Row objects and bound to the grid, newest first. Nothing reloads the list after
 * that first load.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.factor
{
    /// <summary>
    /// The sales invoices (صورت حساب های فروش) that stand at one step of the tax system (سامانه مودیان): moadianProcess
    /// is that step (an EnTaxResult value). Each row shows number, date, customer, sum and the tax system's answer
    /// (OrderBusiness.GetAllAsync, only what the current cashier may see).
    /// </summary>
    public class FrmFactorForoshLimited : CacheBaseForm
    {
        private readonly EnTaxResult _taxResult;
        private readonly DataGridView DGrid;

        public FrmFactorForoshLimited(string contextGuid, short moadianProcess) : base(contextGuid)
        {
            // The short is cast straight to EnTaxResult, and that same value both names the window
            // and filters the query.
            _taxResult = (EnTaxResult)moadianProcess;
            DGrid = ListFormParts.NewGrid();
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "صورت حساب های فروش - " + PacketParser.Utilities.GetDisplay(_taxResult), 900, 500, centerParent: false);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        /// <summary>
        /// base.OnLoad runs first, so Load subscribers fire before the query starts, and any
        /// failure in the query is caught and logged inside LoadDataAsync.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var filter = new OrderFilter { FactorType = Document.Sell, TaxResult = _taxResult };
                var list = await OrderBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, filter, Token);
                // The query can finish after the window has closed; binding then would touch a
                // disposed grid, so the result is dropped.
                if (IsDisposed)
                    return;
                // A null list binds as an empty grid, and ToList materializes the rows because a
                // DataGridView binds to an IList, not a lazy sequence.
                DGrid.DataSource = (list ?? Enumerable.Empty<OrderReportBusiness>())
                    .OrderByDescending(q => q.Date)
                    .Select(q => new Row
                    {
                        Id2 = q.Id2, DateSh = q.DateSh, Customer = q.CustomerFullName, Sum = q.TotalSum,
                        TaxResult = PacketParser.Utilities.GetDisplay(q.TaxResult), Message = q.TaxResultMessage
                    })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            [DisplayName("شماره")] public int Id2 { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("طرف حساب")] public string Customer { get; set; }
            [DisplayName("مبلغ")] public decimal Sum { get; set; }
            [DisplayName("وضعیت مودیان")] public string TaxResult { get; set; }
            [DisplayName("پیام")] public string Message { get; set; }
        }
    }
}
