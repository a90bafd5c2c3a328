/*
 * Loads the kardex rows the filter selects, resolves a party name and a product name for each row,
 * and binds the rows to a read-only grid with a totals line under it. OnLoad starts the single
 * load with a fresh token source, and OnFormClosed cancels that source, so a load still awaiting
 * data stops instead of filling a closed form.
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
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Products.Report
{
    /// <summary>
    /// Product and customer report (کالا و مشتری): the kardex rows the filter selects, one line a row with its date,
    /// document, party, product, quantity in/out, unit price and row sum. Mode 1 keeps the buy invoices and mode 2
    /// the sell invoices (the product list's buy and sell links); no mode keeps the filter's own document type.
    /// </summary>
    public class FRMKalaMoshtarit : FormCustom.Cache.CacheBaseForm
    {
        private readonly KardexFilter _filter;
        private readonly DataGridView DGrid;
        private readonly Label LBLSum;
        private CancellationTokenSource _loadToken;

        public IMenuAccess Access { get; private set; }

        public FRMKalaMoshtarit(string contextGuid, KardexFilter filter, IMenuAccess access) : this(contextGuid, filter, null, access)
        {
        }

        public FRMKalaMoshtarit(string contextGuid, KardexFilter filter, short? mode, IMenuAccess access) : base(contextGuid)
        {
            // A null filter becomes a default one. Modes 1 and 2 set FactorType on the caller's
            // own filter object, and any other mode leaves it unchanged.
            _filter = filter ?? new KardexFilter();
            if (mode == 1)
                _filter.FactorType = Document.OrderBuy;
            else if (mode == 2)
                _filter.FactorType = Document.OrderSell;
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
            LBLSum = new Label { Dock = DockStyle.Bottom, Height = 28, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            // The fill grid is added before the bottom label, so the label keeps its strip and the
            // grid takes the rest of the form.
            Controls.Add(DGrid);
            Controls.Add(LBLSum);
            Text = PacketParser.Utilities.GetTranslate("گزارش کالا و مشتری");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(900, 520);
            KeyPreview = true;
            // KeyPreview lets Escape reach the form even while the grid has focus.
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // The source is kept in a field so OnFormClosed can cancel this load.
                _loadToken = new CancellationTokenSource();
                await LoadDataAsync(_loadToken.Token);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The source is null if the form closes before OnLoad runs.
            _loadToken?.Cancel();
            base.OnFormClosed(e);
        }

        private async Task LoadDataAsync(CancellationToken token)
        {
            var res = await KardexBusiness.GetAllAsync(ContextGuid, _filter, token);
            if (res.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(res);
                return;
            }

            var rows = new List<Row>();
            var parties = new Dictionary<Guid, string>();
            // Rows are listed by date and then by ordinal. A null result lists no rows.
            foreach (var k in (res.value ?? Enumerable.Empty<KardexBusiness>()).OrderBy(q => q.DateM).ThenBy(q => q.Ordinal))
            {
                token.ThrowIfCancellationRequested();
                var party = "";
                // Party names are cached by Guid, so each party is fetched once. For example,
                // three rows of one customer make one lookup. A null or empty Guid leaves the
                // party blank. The failed TryGetValue sets party to null, but the fetch then
                // overwrites it.
                if (k.TafsilGuid is Guid tafsilGuid && tafsilGuid != Guid.Empty && !parties.TryGetValue(tafsilGuid, out party))
                {
                    party = (await TafsilBusiness.GetAsync(ContextGuid, tafsilGuid, token))?.Name ?? "";
                    parties[tafsilGuid] = party;
                }

                // An empty product Guid skips the lookup and leaves the name blank. Products are
                // fetched once per row, with no cache.
                var product = k.PrdGuid == Guid.Empty ? null : await ProductCompactBusiness.GetAsync(ContextGuid, k.PrdGuid, token, "");
                // When RowSum is null, it is worked out as (in + out) × unit price. For example, 0
                // in, 4 out and a price of 2500 give 10000.
                rows.Add(new Row
                {
                    Date = PacketParser.Utilities.MiladiToCalendar(k.DateM),
                    Document = PacketParser.Utilities.GetDisplay(k.SanadType),
                    Party = party ?? "",
                    Product = product?.Name ?? "",
                    In = k.VorodQT,
                    Out = k.KhorojQT,
                    UnitPrice = k.UnitPrice,
                    RowSum = k.RowSum ?? (k.VorodQT + k.KhorojQT) * k.UnitPrice,
                    Description = k.Description ?? ""
                });
            }

            // The awaits above can outlast the form, so binding stops once it is disposed.
            if (IsDisposed)
                return;
            DGrid.DataSource = rows;
            // Quantity totals keep three decimals, and the amount total keeps none.
            LBLSum.Text = $"{PacketParser.Utilities.GetTranslate("ورودی")}: {PacketParser.Utilities.ToString(rows.Sum(q => q.In), 3)}   " +
                          $"{PacketParser.Utilities.GetTranslate("خروجی")}: {PacketParser.Utilities.ToString(rows.Sum(q => q.Out), 3)}   " +
                          $"{PacketParser.Utilities.GetTranslate("جمع")}: {PacketParser.Utilities.ToString(rows.Sum(q => q.RowSum), 0)}";
        }

        private sealed class Row
        {
            [DisplayName("تاریخ")] public string Date { get; set; }
            [DisplayName("سند")] public string Document { get; set; }
            [DisplayName("طرف حساب")] public string Party { get; set; }
            [DisplayName("کالا")] public string Product { get; set; }
            [DisplayName("ورودی")] public decimal In { get; set; }
            [DisplayName("خروجی")] public decimal Out { get; set; }
            [DisplayName("فی")] public decimal UnitPrice { get; set; }
            [DisplayName("مبلغ")] public decimal RowSum { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
        }
    }
}
