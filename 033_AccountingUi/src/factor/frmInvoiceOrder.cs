/*
 * Loads sale orders through the static factory, then the private constructor turns them into
 * display rows bound to one grid. A failed query is logged and the window still opens, with an
 * empty grid, because a null list is replaced by an empty sequence. Callers have to go through
 * GetFactoryAsync, since the constructor is private.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.factor
{
    /// <summary>
    /// The sale orders of the last 30 days (سفارش های فروش): number, date, customer, sum and description, read before
    /// the window is built (GetFactoryAsync; OrderBusiness.GetAllAsync, only what the current cashier may see).
    /// </summary>
    public class frmInvoiceOrder : CacheBaseForm
    {
        private readonly DataGridView DGrid;

        public IMenuAccess Access { get; private set; }

        private frmInvoiceOrder(string contextGuid, IMenuAccess access, IEnumerable<OrderReportBusiness> orders) : base(contextGuid)
        {
            Access = access;
            DGrid = ListFormParts.NewGrid();
            // The rows are sorted newest first by the Date value, not by the displayed DateSh
            // text. Each order is copied into a flat Row, so the grid shows only the five chosen
            // fields.
            DGrid.DataSource = (orders ?? Enumerable.Empty<OrderReportBusiness>())
                .OrderByDescending(q => q.Date)
                .Select(q => new Row { Id2 = q.Id2, DateSh = q.DateSh, Customer = q.CustomerFullName, Sum = q.TotalSum, Description = q.Description })
                .ToList();
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "سفارش های فروش", 900, 500);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        /// <summary>
        /// Awaits the order query before any control is created, so the window never opens half
        /// loaded.
        /// </summary>
        public static async Task<frmInvoiceOrder> GetFactoryAsync(string contextGuid, IMenuAccess access)
        {
            IEnumerable<OrderReportBusiness> orders = null;
            try
            {
                orders = await OrderBusiness.GetAllAsync(contextGuid, EnSystem.Accounting,
                    new OrderFilter { FactorType = Document.OrderSell, IsLast30 = true });
            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging, so orders stays null and the
                // constructor shows no rows.
                Log.Error(ex, "");
            }
            return new frmInvoiceOrder(contextGuid, access, orders);
        }

        /// <summary>
        /// DisplayName attributes supply the header text that a DataGridView uses for columns it
        /// generates from this type.
        /// </summary>
        private sealed class Row
        {
            [DisplayName("شماره")] public int Id2 { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("طرف حساب")] public string Customer { get; set; }
            [DisplayName("مبلغ")] public decimal Sum { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
        }
    }
}
