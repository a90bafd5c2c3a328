/*
 * Shows the kardex of one product in a grid. ShowReportAsync looks the product up by the typed
 * code and fetches its kardex rows up to the end of the To day. It replays those rows in date
 * order to keep a running stock and binds only the rows dated from the From day on. The Show
 * button, F5, Enter in the code box and OnLoad (when ProductGuid is set) all run that same method.
 * After every binding, ShowColumns hides the columns that the chosen KardexType leaves out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;
using KardexFilter = PacketParser.Filters.KardexFilter;

namespace AccountingUi.Products.Report
{
    /// <summary>
    /// The kardex of one product (chosen by its code) between two dates, row by row with the running stock: QT shows
    /// the quantities, Dec the amounts, Both both, and Sood the profit of each row.
    /// </summary>
    public class FRMProductsReport : CacheBaseForm
    {
        /// <summary>
        /// Read only by ShowColumns and the title. QT keeps the quantity columns, Dec keeps the
        /// amount columns, and Both keeps both. Sood keeps quantities and amounts as well and is
        /// the only type that shows Profit; it also gives the window its profit title.
        /// </summary>
        public enum KardexType : short
        {
            QT = 0,
            Dec = 1,
            Both = 2,
            Sood = 3,
        }

        private readonly KardexType _type;
        private readonly TextBox TXTCode;
        private readonly DateTimePicker DTPFrom;
        private readonly DateTimePicker DTPTo;
        private readonly Label LBLProduct;
        private readonly DataGridView DGrid;

        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Set by a window that opens the kardex of one product (FrmProductsReportDetail): the product is shown on
        /// load, and with a depot only that depot's rows are counted.
        /// </summary>
        protected Guid? ProductGuid { get; set; }
        /// <summary>
        /// When null, rows of every depot are counted (see the filter in ShowReportAsync).
        /// </summary>
        protected Guid? DepotGuid { get; set; }

        public FRMProductsReport(string contextGuid, KardexType type, IMenuAccess access) : base(contextGuid)
        {
            _type = type;
            Access = access;
            // With RightToLeft flow the controls are laid out from the right edge in the order
            // they are added: code label and box, From, To, the button, then the product name.
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            TXTCode = new TextBox { Width = 120 };
            DTPFrom = new DateTimePicker { Width = 130, Value = DateTime.Today.AddMonths(-1) };
            DTPTo = new DateTimePicker { Width = 130, Value = DateTime.Today };
            var BTNShow = ListFormParts.NewButton("نمایش (F5)");
            LBLProduct = new Label { AutoSize = true, Padding = new Padding(0, 6, 0, 0) };
            top.Controls.AddRange(new Control[]
            {
                new Label { Text = PacketParser.Utilities.GetTranslate("کد کالا"), AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, TXTCode,
                new Label { Text = PacketParser.Utilities.GetTranslate("از"), AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, DTPFrom,
                new Label { Text = PacketParser.Utilities.GetTranslate("تا"), AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, DTPTo,
                BTNShow, LBLProduct
            });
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
            // The grid generates its columns from Row's properties on each binding, so visibility
            // has to be set again every time DataSource changes.
            DGrid.DataBindingComplete += (s, e) => ShowColumns();
            // The fill grid is added before the top bar. Controls added later are docked first, so
            // the bar takes its strip and the grid fills what is left; swapping the two lines
            // would put the bar over the grid.
            Controls.Add(DGrid);
            Controls.Add(top);

            BTNShow.Click += async (s, e) => await ShowReportAsync();
            // KeyPreview lets the form see F5, Enter and Escape before the focused control does.
            // Enter reloads only while the code box has focus, so it does not fire from the date
            // pickers.
            KeyPreview = true;
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F5 || (e.KeyCode == Keys.Enter && TXTCode.Focused))
                {
                    // Marks the key as used so Enter does not go on to the focused control.
                    e.Handled = true;
                    await ShowReportAsync();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };

            Text = PacketParser.Utilities.GetTranslate(type == KardexType.Sood ? "سود کالا" : "کاردکس کالا");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Size = new System.Drawing.Size(960, 560);
        }

        /// <summary>
        /// Runs only when an opener such as FrmProductsReportDetail set ProductGuid. It puts that
        /// product's code in the box and then goes through the same path as a typed code.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (ProductGuid == null)
                return;
            var product = await ProductCompactBusiness.GetAsync(ContextGuid, ProductGuid.Value, default, default);
            // The form may have been closed while the lookup was awaited; writing to its controls
            // then is skipped.
            if (product == null || IsDisposed)
                return;
            TXTCode.Text = product.Code.ToString();
            await ShowReportAsync();
        }

        private async Task ShowReportAsync()
        {
            try
            {
                var code = PacketParser.Text.FixString(TXTCode.Text).Trim();
                // An empty code does nothing and leaves the previous grid and product name as they
                // are.
                if (code.Length == 0)
                    return;
                var product = await ProductCompactBusiness.GetAsync(ContextGuid, code);
                // A product with an empty Guid is treated the same as no product; the grid is
                // cleared so old rows of another product are not left showing.
                if (product == null || product.Guid == Guid.Empty)
                {
                    LBLProduct.Text = PacketParser.Utilities.GetTranslate($"کالایی با کد {code} یافت نشد");
                    DGrid.DataSource = null;
                    return;
                }
                LBLProduct.Text = product.Name;

                var from = DTPFrom.Value.Date;
                // The last tick of the To day, so a row at 18:30 on that day still passes the
                // DateM <= to test below.
                var to = DTPTo.Value.Date.AddDays(1).AddTicks(-1);
                // Only Date2 is sent. Rows before From are fetched too, because the running stock
                // needs them to start from the right opening balance.
                var res = await KardexBusiness.GetAllAsync(ContextGuid, new KardexFilter { PrdGuid = product.Guid, DepotGuid = DepotGuid, Date2 = to });
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                    return;
                }

                var rows = new List<Row>();
                decimal remaining = 0;
                // The product, depot and end date are checked again on the client. The rows are
                // ordered by date and then Ordinal, because the running total depends on that
                // order.
                foreach (var k in (res.value ?? Enumerable.Empty<KardexBusiness>()).Where(k => k.PrdGuid == product.Guid && (DepotGuid == null || k.DepotGuid == DepotGuid) && k.DateM <= to)
                             .OrderBy(k => k.DateM).ThenBy(k => k.Ordinal))
                {
                    // The stock is added before the From test, so earlier rows build the opening
                    // balance without being shown. For example, hidden rows +10 and −3 leave 7,
                    // and a first shown row of +5 displays Remaining 12.
                    remaining += k.VorodQT - k.KhorojQT;
                    if (k.DateM < from)
                        continue;
                    // The stored RemQT wins and the computed running total is used only when it is
                    // null. Value falls back to (in + out) × price, so 4 in at 250 gives 1000.
                    // Profit is 0 when RowSood is null.
                    rows.Add(new Row
                    {
                        Date = PacketParser.Utilities.MiladiToCalendar(k.DateM),
                        Document = PacketParser.Utilities.GetDisplay(k.SanadType),
                        In = k.VorodQT,
                        Out = k.KhorojQT,
                        Remaining = k.RemQT ?? remaining,
                        UnitPrice = k.UnitPrice,
                        Value = k.RowSum ?? (k.VorodQT + k.KhorojQT) * k.UnitPrice,
                        Profit = k.RowSood ?? 0,
                        Description = k.Description ?? ""
                    });
                }

                // The form may have closed during the await; binding then is skipped.
                if (!IsDisposed)
                    DGrid.DataSource = rows;
            }
            catch (Exception ex)
            {
                // Failures are only logged; the user sees the grid unchanged.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Columns are matched by DataPropertyName, so renaming a Row property without updating
        /// these arrays leaves its column always visible.
        /// </summary>
        private void ShowColumns()
        {
            var quantities = new[] { nameof(Row.In), nameof(Row.Out), nameof(Row.Remaining) };
            var amounts = new[] { nameof(Row.UnitPrice), nameof(Row.Value) };
            foreach (DataGridViewColumn column in DGrid.Columns)
            {
                var name = column.DataPropertyName;
                if (quantities.Contains(name))
                    column.Visible = _type != KardexType.Dec;
                else if (amounts.Contains(name))
                    column.Visible = _type != KardexType.QT;
                else if (name == nameof(Row.Profit))
                    column.Visible = _type == KardexType.Sood;
            }
        }

        private sealed class Row
        {
            [DisplayName("تاریخ")] public string Date { get; set; }
            [DisplayName("سند")] public string Document { get; set; }
            [DisplayName("ورودی")] public decimal In { get; set; }
            [DisplayName("خروجی")] public decimal Out { get; set; }
            [DisplayName("مانده")] public decimal Remaining { get; set; }
            [DisplayName("فی")] public decimal UnitPrice { get; set; }
            [DisplayName("مبلغ")] public decimal Value { get; set; }
            [DisplayName("سود")] public decimal Profit { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
        }
    }
}
