/*
 * Builds a read-only, one-line-per-product summary from kardex rows dated between two inclusive
 * dates, optionally restricted to a set of document kinds. The constructors fix the dates, report
 * type and kinds, build the grid and sum label in code, and set the title. OnLoad starts LoadAsync
 * under a token that closing the form cancels. LoadAsync fetches, filters, groups by product GUID,
 * looks up each product's code and name, sums the quantity and money fields into Row objects and
 * binds them. ShowColumns and ColumnsOf then hide every column the report type does not ask for
 * and total the shown ones in the label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using KardexFilter = PacketParser.Filters.KardexFilter;

namespace AccountingUi.products
{
    /// <summary>
    /// The product reports of the main menu, over the kardex rows between the two dates: one line a product with
    /// what the report asks for. Reports of one document kind (sell, buy, their returns, waste, depot remittance,
    /// production) keep that kind's rows; _QT reports show quantities, _Dec reports amounts; the profit, discount and
    /// marketer reports show those sums; the stock movement shows in, out and what remains; the other reports show
    /// the whole summary.
    /// </summary>
    public class FRMRPTProductsGlobal : CacheBaseForm
    {
        private readonly DateTime _date1;
        private readonly DateTime _date2;
        private readonly RPTProductsReportType _type;
        /// <summary>
        /// Null means no kind filter, so every document kind is kept.
        /// </summary>
        private readonly Document[] _kinds;
        private readonly DataGridView DGrid;
        private readonly Label LBLSum;
        /// <summary>
        /// Created in OnLoad and cancelled in OnFormClosed, so a load still running when the form
        /// closes stops at its next token check.
        /// </summary>
        private CancellationTokenSource _loadToken;

        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// The kinds come from KindsOf, so each report of one document kind filters by its own kind
        /// list.
        /// </summary>
        public FRMRPTProductsGlobal(string contextGuid, DateTime date1, DateTime date2, RPTProductsReportType type, IMenuAccess access)
            : this(contextGuid, date1, date2, type, KindsOf(type), access)
        {
        }

        /// <summary>The sum report of the given document kinds (the invoice sums of the main menu), as an amount report.</summary>
        internal FRMRPTProductsGlobal(string contextGuid, DateTime date1, DateTime date2, Document[] kinds, IMenuAccess access)
            : this(contextGuid, date1, date2, RPTProductsReportType.Kardex_Sell_Dec, kinds, access)
        {
            // Runs after the private constructor has set its generic title, so this replaces it.
            // Passing Kardex_Sell_Dec makes ColumnsOf treat the report as an amount report with
            // In, Out and Value columns, while filtering uses the caller's kinds, not the sell
            // list.
            Text = $"{PacketParser.Utilities.GetTranslate("جمع")} {string.Join("، ", kinds.Select(k => PacketParser.Utilities.GetDisplay(k)))} {PacketParser.Utilities.MiladiToCalendar(_date1)} - {PacketParser.Utilities.MiladiToCalendar(_date2)}";
        }

        private FRMRPTProductsGlobal(string contextGuid, DateTime date1, DateTime date2, RPTProductsReportType type, Document[] kinds, IMenuAccess access)
            : base(contextGuid)
        {
            _date1 = date1;
            _date2 = date2;
            _type = type;
            _kinds = kinds;
            Access = access;

            DGrid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RightToLeft = RightToLeft.Yes
            };
            // The grid generates a column for every Row property on each bind, so the unwanted
            // ones are hidden again after every bind.
            DGrid.DataBindingComplete += (s, e) => ShowColumns();
            LBLSum = new Label { Dock = DockStyle.Bottom, Height = 28, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            Controls.Add(DGrid);
            Controls.Add(LBLSum);

            Text = $"{PacketParser.Utilities.GetTranslate("گزارش کالا")} ({_type}) {PacketParser.Utilities.MiladiToCalendar(_date1)} - {PacketParser.Utilities.MiladiToCalendar(_date2)}";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(900, 560);
            // KeyPreview lets the form see Escape even while the grid has focus.
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        /// <summary>The document kinds a report keeps; null keeps every kind.</summary>
        private static Document[] KindsOf(RPTProductsReportType type)
        {
            // Quantity and amount variants of a report share one list. For example,
            // Kardex_Bsell_QT and Kardex_Bsell_Dec both keep OrderBackSell and BackSell, and
            // Discard_Products shares the waste kinds. Any type not listed, such as Kardex_Sood,
            // returns null and keeps every kind.
            switch (type)
            {
                case RPTProductsReportType.Kardex_Sell_QT:
                case RPTProductsReportType.Kardex_Sell_Dec:
                    return new[] { Document.OrderSell, Document.Sell, Document.SellFactor, Document.SellInvoice };
                case RPTProductsReportType.Kardex_Buy_QT:
                case RPTProductsReportType.Kardex_Buy_Dec:
                    return new[] { Document.OrderBuy, Document.Buy, Document.BUY, Document.BuyFactor, Document.BuyInvoice, Document.Kharid, Document.KharidFactor };
                case RPTProductsReportType.Kardex_Bsell_QT:
                case RPTProductsReportType.Kardex_Bsell_Dec:
                    return new[] { Document.OrderBackSell, Document.BackSell };
                case RPTProductsReportType.Kardex_Bbuy_QT:
                case RPTProductsReportType.Kardex_Bbuy_Dec:
                    return new[] { Document.OrderBackBuy, Document.BackBuy };
                case RPTProductsReportType.Rpt_Zayeat_QT:
                case RPTProductsReportType.Rpt_Zayeat_Dec:
                case RPTProductsReportType.Discard_Products:
                    return new[] { Document.Zayeat, Document.OrderZayeat };
                case RPTProductsReportType.Rpt_Havale_QT:
                case RPTProductsReportType.Rpt_Havale_Dec:
                    return new[] { Document.DepotHavale };
                case RPTProductsReportType.Rpt_Tolid_DaryaftazAnbar_Faghat_QT:
                case RPTProductsReportType.Rpt_Tolid_DaryaftazAnbar_Faghat_Dec:
                    return new[] { Document.Tolid_Mavad };
                case RPTProductsReportType.Rpt_Tolid_ErsalbeMostaghiy_Faghat_QT:
                case RPTProductsReportType.Rpt_Tolid_ErsalbeMostaghiy_Faghat_Dec:
                case RPTProductsReportType.Residual_Value_Production_Products:
                    return new[] { Document.Tolid_Mahsul };
                default:
                    return null;
            }
        }

        /// <summary>The columns a report shows (besides the product).</summary>
        private string[] ColumnsOf(RPTProductsReportType type)
        {
            // The specific types are tested before the suffix tests, so they win.
            // KardexGardeshMoojodi_Decs ends in "_Decs", which "_Dec" does not match, so it needs
            // its own case. Rpt_Havale_QT falls to the "_QT" branch and shows In and Out.
            var name = type.ToString();
            if (type == RPTProductsReportType.Kardex_Sood || type == RPTProductsReportType.Basic_Products_Profit || type == RPTProductsReportType.raporSoodZiancala)
                return new[] { nameof(Row.Out), nameof(Row.Value), nameof(Row.Profit) };
            if (type == RPTProductsReportType.Kardex_Discount)
                return new[] { nameof(Row.Out), nameof(Row.Discount) };
            if (type == RPTProductsReportType.KardexBazaryabi_QAddedSubed)
                return new[] { nameof(Row.Out), nameof(Row.Visitor) };
            if (type == RPTProductsReportType.KardexGardeshMoojodi_QAddedSubed)
                return new[] { nameof(Row.In), nameof(Row.Out), nameof(Row.Remaining) };
            if (type == RPTProductsReportType.KardexGardeshMoojodi_Decs)
                return new[] { nameof(Row.InValue), nameof(Row.OutValue), nameof(Row.Value) };
            if (name.EndsWith("_QT"))
                return new[] { nameof(Row.In), nameof(Row.Out) };
            if (name.EndsWith("_Dec"))
                return new[] { nameof(Row.In), nameof(Row.Out), nameof(Row.Value) };
            // Any type matching no case shows the full set of five summary columns.
            return new[] { nameof(Row.In), nameof(Row.Out), nameof(Row.Remaining), nameof(Row.Value), nameof(Row.Profit) };
        }

        /// <summary>
        /// Because this is async void, every failure must be caught here. Cancellation from closing
        /// the form is ignored, and other exceptions are logged.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                _loadToken = new CancellationTokenSource();
                await LoadAsync(_loadToken.Token);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Cancelling does not abort an in-flight call by itself. The token is passed to the
            // fetches and checked before each product lookup.
            _loadToken?.Cancel();
            base.OnFormClosed(e);
        }

        private async Task LoadAsync(CancellationToken token)
        {
            // Only the date range goes to the server. The kind filter is applied locally below. On
            // error, the result's message is shown and the grid stays empty.
            var res = await KardexBusiness.GetAllAsync(ContextGuid, new KardexFilter { Date1 = _date1, Date2 = _date2 }, token);
            if (res.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res);
                return;
            }

            var kinds = _kinds;
            // The dates are checked again inclusively, so the local data keeps only the requested
            // range. A null value list counts as no rows.
            var kardex = (res.value ?? Enumerable.Empty<KardexBusiness>())
                .Where(k => k.DateM >= _date1 && k.DateM <= _date2 && (kinds == null || kinds.Contains(k.SanadType)));
            var rows = new List<Row>();
            // One Row per product GUID. Rows with an empty GUID are grouped too and appear with
            // code 0 and a blank name, because no lookup is made for them.
            foreach (var g in kardex.GroupBy(k => k.PrdGuid))
            {
                token.ThrowIfCancellationRequested();
                // Products are looked up one at a time, so load time grows with the number of
                // distinct products.
                var product = g.Key == Guid.Empty ? null : await ProductCompactBusiness.GetAsync(ContextGuid, g.Key, token, "");
                // Value uses RowSum when present, otherwise (VorodQT + KhorojQT) * UnitPrice. For
                // example, a row with RowSum null, VorodQT 0, KhorojQT 3 and UnitPrice 10 adds 30.
                // A null RowSood adds 0 to Profit.
                rows.Add(new Row
                {
                    Code = product?.Code ?? 0,
                    Product = product?.Name ?? "",
                    In = g.Sum(k => k.VorodQT),
                    Out = g.Sum(k => k.KhorojQT),
                    InValue = g.Sum(k => k.VorodQT * k.UnitPrice),
                    OutValue = g.Sum(k => k.KhorojQT * k.UnitPrice),
                    Value = g.Sum(k => k.RowSum ?? (k.VorodQT + k.KhorojQT) * k.UnitPrice),
                    Profit = g.Sum(k => k.RowSood ?? 0),
                    Discount = g.Sum(k => k.Discount),
                    Visitor = g.Sum(k => k.VisitorPrice)
                });
            }

            // The form may have closed during the awaits, and touching its controls then would
            // throw.
            if (IsDisposed)
                return;
            // Sorted by code, so rows without a product (code 0) come first. Binding triggers
            // ShowColumns through DataBindingComplete.
            DGrid.DataSource = rows.OrderBy(r => r.Code).ToList();
            var shown = ColumnsOf(_type);
            // Each shown column is totalled over all rows and labelled with its translated
            // DisplayName. For example, an _Dec report shows the In, Out and Value totals
            // separated by three spaces.
            LBLSum.Text = string.Join("   ", shown.Select(c => $"{PacketParser.Utilities.GetTranslate(Row.Caption(c))}: {PacketParser.Utilities.ToString(rows.Sum(r => r.Get(c)), 3)}"));
        }

        private void ShowColumns()
        {
            var shown = ColumnsOf(_type);
            // Code and Product stay visible in every report, and the rest follow ColumnsOf.
            foreach (DataGridViewColumn column in DGrid.Columns)
                column.Visible = column.DataPropertyName == nameof(Row.Code) || column.DataPropertyName == nameof(Row.Product) || shown.Contains(column.DataPropertyName);
        }

        private sealed class Row
        {
            [DisplayName("کد")] public long Code { get; set; }
            [DisplayName("کالا")] public string Product { get; set; }
            [DisplayName("ورودی")] public decimal In { get; set; }
            [DisplayName("خروجی")] public decimal Out { get; set; }
            /// <summary>
            /// Computed on read, not stored. In 10 and Out 4 give 6.
            /// </summary>
            [DisplayName("مانده")] public decimal Remaining => In - Out;
            [DisplayName("مبلغ ورودی")] public decimal InValue { get; set; }
            [DisplayName("مبلغ خروجی")] public decimal OutValue { get; set; }
            [DisplayName("مبلغ")] public decimal Value { get; set; }
            [DisplayName("سود")] public decimal Profit { get; set; }
            [DisplayName("تخفیف")] public decimal Discount { get; set; }
            [DisplayName("بازاریاب")] public decimal Visitor { get; set; }

            /// <summary>
            /// Reads a property by name through reflection. The cast holds because ColumnsOf only
            /// names decimal properties, and an unknown name would throw.
            /// </summary>
            public decimal Get(string column) => (decimal)typeof(Row).GetProperty(column).GetValue(this);

            /// <summary>
            /// Falls back to the property name when it has no DisplayName attribute.
            /// </summary>
            public static string Caption(string column) =>
                ((DisplayNameAttribute)Attribute.GetCustomAttribute(typeof(Row).GetProperty(column), typeof(DisplayNameAttribute)))?.DisplayName ?? column;
        }
    }
}
