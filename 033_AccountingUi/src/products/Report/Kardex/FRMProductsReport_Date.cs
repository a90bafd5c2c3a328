/*
 * Sums the kardex between two dates per product. The constructor adds bound columns for the
 * quantities, the amounts or both, according to the type. OnLoad fetches the kardex rows in the
 * range and the accounting product list, groups the rows by product, and joins each group to its
 * product for code and name. It then binds one row per product ordered by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Products.Report.Kardex
{
    /// <summary>
    /// The goods' kardex between two dates (کاردکس کالا): for each product what came in and went out, in quantity
    /// (QT), in amount at the rows' unit prices (Dec), or both, and what that leaves.
    /// </summary>
    public class FRMProductsReport_Date : AccountingBaseForm
    {
        /// <summary>
        /// A separate enum from FRMProductsReport.KardexType, with values 1 to 3. QT adds only the
        /// quantity columns, Dec only the amount columns, and Both all six.
        /// </summary>
        public enum KardexType : short
        {
            QT = 1,
            Dec = 2,
            Both = 3
        }

        private readonly KardexType _type;
        private readonly DateTime _date1;
        private readonly DateTime _date2;
        private readonly DataGridView DGrid;

        public IMenuAccess Access { get; }

        public FRMProductsReport_Date(string contextGuid, KardexType type, DateTime date1, DateTime date2, IMenuAccess access) : base(contextGuid)
        {
            _type = type;
            _date1 = date1;
            _date2 = date2;
            Access = access;
            DGrid = ListFormParts.NewGrid(false);
            // Columns are added by hand and bound by Row's property names, so a renamed property
            // must be renamed here too.
            DGrid.AddBoundColumn(nameof(Row.Code), "کد کالا");
            DGrid.AddBoundColumn(nameof(Row.Name), "نام کالا");
            if (type != KardexType.Dec)
            {
                DGrid.AddBoundColumn(nameof(Row.VorodQT), "مقدار ورود");
                DGrid.AddBoundColumn(nameof(Row.KhorojQT), "مقدار خروج");
                DGrid.AddBoundColumn(nameof(Row.RemQT), "مانده مقدار");
            }
            if (type != KardexType.QT)
            {
                DGrid.AddBoundColumn(nameof(Row.VorodSum), "مبلغ ورود");
                DGrid.AddBoundColumn(nameof(Row.KhorojSum), "مبلغ خروج");
                DGrid.AddBoundColumn(nameof(Row.RemSum), "مانده مبلغ");
            }
            // Index 0 and 1 are code and name; every column after them is numeric and shows whole
            // numbers with group separators, so a quantity of 2.4 displays as 2.
            foreach (DataGridViewColumn column in DGrid.Columns)
                if (column.Index > 1)
                    column.DefaultCellStyle.Format = "N0";
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "کاردکس کالا", 900, 540);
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
                var ret = await KardexBusiness.GetAllAsync(ContextGuid, new KardexFilter { Date1 = _date1, Date2 = _date2 });
                if (ret.HasError)
                {
                    // An error is only logged and the grid stays empty.
                    Log.Error(ret.ErrorMessage);
                    return;
                }
                // Grouping by Guid and taking the first keeps ToDictionary from throwing when the
                // list holds the same product twice. A null list gives an empty dictionary.
                var products = (await ProductCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting))?
                    .GroupBy(q => q.Guid).ToDictionary(g => g.Key, g => g.First()) ?? new Dictionary<Guid, ProductCompactBusiness>();
                if (IsDisposed)
                    return;
                DGrid.DataSource = (ret.value ?? Enumerable.Empty<KardexBusiness>()).GroupBy(q => q.PrdGuid).Select(g =>
                {
                    // A product that is not found leaves Code and Name null; its row is still
                    // shown and sorts first by name.
                    products.TryGetValue(g.Key, out var product);
                    decimal vorod = g.Sum(q => q.VorodQT), khoroj = g.Sum(q => q.KhorojQT);
                    // Each row is priced at its own unit price. Entries of 3 at 100 and 2 at 150
                    // give VorodSum 600, while VorodQT is 5.
                    decimal vorodSum = g.Sum(q => q.VorodQT * q.UnitPrice), khorojSum = g.Sum(q => q.KhorojQT * q.UnitPrice);
                    return new Row
                    {
                        Code = product?.Code.ToString(), Name = product?.Name, VorodQT = vorod, KhorojQT = khoroj, RemQT = vorod - khoroj,
                        VorodSum = vorodSum, KhorojSum = khorojSum, RemSum = vorodSum - khorojSum
                    };
                }).OrderBy(q => q.Name).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            public string Code { get; set; }
            public string Name { get; set; }
            public decimal VorodQT { get; set; }
            public decimal KhorojQT { get; set; }
            public decimal RemQT { get; set; }
            public decimal VorodSum { get; set; }
            public decimal KhorojSum { get; set; }
            public decimal RemSum { get; set; }
        }
    }
}
