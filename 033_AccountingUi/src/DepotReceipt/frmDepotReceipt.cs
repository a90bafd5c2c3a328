/*
 * Edits one depot receipt or remittance document held in memory and saves it. The constructor
 * builds the header fields from the document, the line-entry bar and the grid, and disables
 * editing when readOnly is set. OnLoad fills the depot combo and then shows the lines. Adding and
 * removing lines go through the document's own async methods, after which ShowLines rebinds the
 * grid from DetailList. The header boxes are copied back into the document only when Save runs,
 * just before it is stored.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting.DepotReceipt;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.DepotReceipt
{
    /// <summary>
    /// One depot receipt or remittance (رسید / حواله انبار): its number and date, the driver, car and waybill, the
    /// description and its lines. A line is added from a product code, a depot and a quantity, and removed from the
    /// grid; Save (F5) stores the document (DepotReceiptBusiness.SaveAsync) and closes with OK. Opened read-only,
    /// the document is only shown.
    /// </summary>
    public class frmDepotReceipt : CacheBaseForm
    {
        private readonly DepotReceiptBusiness _receipt;
        private readonly DataGridView DGrid;
        private readonly TextBox TXTDescription, TXTDriverName, TXTCarNumber, TXTBarnameNo, TXTProductCode;
        private readonly ComboBox CMBDepot;
        private readonly NumericUpDown NUMQuantity;

        public frmDepotReceipt(string contextGuid, DepotReceiptBusiness receipt, bool readOnly) : base(contextGuid)
        {
            // The form reads and writes this document directly, so a null document is refused at
            // once.
            _receipt = receipt ?? throw new ArgumentNullException(nameof(receipt));
            // With six columns, the controls fill rows in the order they are added: the first
            // three label/box pairs make one row, and the description pair plus the number and
            // date labels make the next.
            var header = new TableLayoutPanel { Dock = DockStyle.Top, Height = 84, ColumnCount = 6, RowCount = 3 };
            TXTDriverName = AddField(header, "نام راننده", _receipt.DriverName);
            TXTCarNumber = AddField(header, "شماره خودرو", _receipt.CarNumber);
            TXTBarnameNo = AddField(header, "شماره بارنامه", _receipt.BarnameNo);
            TXTDescription = AddField(header, "شرح", _receipt.Description);
            header.Controls.Add(new Label { AutoSize = true, Text = PacketParser.Utilities.GetTranslate("شماره") + ": " + _receipt.Id2 });
            header.Controls.Add(new Label { AutoSize = true, Text = PacketParser.Utilities.GetTranslate("تاریخ") + ": " + _receipt.DateSh });

            var line = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            TXTProductCode = new TextBox { Width = 120 };
            // ValueMember makes SelectedValue the depot's Guid, which AddLineAsync reads.
            CMBDepot = new ComboBox { Width = 160, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = nameof(DepotBusiness.Name), ValueMember = nameof(DepotBusiness.Guid) };
            // Three decimal places allow fractional quantities; the value starts at 1 and can
            // range from 0 to 1000000000.
            NUMQuantity = new NumericUpDown { Width = 90, DecimalPlaces = 3, Maximum = 1000000000, Value = 1 };
            var btnAdd = ListFormParts.NewButton("افزودن ردیف");
            var btnRemove = ListFormParts.NewButton("حذف ردیف");
            btnAdd.Click += async (s, e) => await AddLineAsync();
            btnRemove.Click += async (s, e) => await RemoveLineAsync();
            line.Controls.AddRange(new Control[]
            {
                new Label { AutoSize = true, Text = PacketParser.Utilities.GetTranslate("کد کالا") }, TXTProductCode,
                new Label { AutoSize = true, Text = PacketParser.Utilities.GetTranslate("انبار") }, CMBDepot,
                new Label { AutoSize = true, Text = PacketParser.Utilities.GetTranslate("مقدار") }, NUMQuantity, btnAdd, btnRemove
            });

            DGrid = ListFormParts.NewGrid();
            var buttons = ListFormParts.NewButtonBar();
            var btnSave = ListFormParts.NewButton("ثبت (F5)");
            btnSave.Click += async (s, e) => await SaveAsync();
            buttons.Controls.Add(btnSave);
            // Docking takes controls in the reverse of the order they were added, so the header
            // lands above the line bar and the grid, added first, is docked last.
            Controls.Add(DGrid);
            Controls.Add(line);
            Controls.Add(header);
            Controls.Add(buttons);
            // Read-only mode disables the header, the line bar and Save; the grid stays enabled so
            // the lines can still be browsed.
            header.Enabled = line.Enabled = btnSave.Enabled = !readOnly;

            ListFormParts.SetLook(this, _receipt.Type == EnDepotReceiptType.Havale ? "حواله انبار" : "رسید انبار", 900, 560);
            KeyDown += async (s, e) =>
            {
                switch (e.KeyCode)
                {
                    // The guard stops F5 from saving while Save is disabled.
                    case Keys.F5 when btnSave.Enabled:
                        e.Handled = true;
                        await SaveAsync();
                        break;
                    case Keys.Escape:
                        Close();
                        break;
                }
            };
        }

        /// <summary>
        /// Adds a translated label followed by a filling text box; a null value shows as an empty
        /// box.
        /// </summary>
        private static TextBox AddField(TableLayoutPanel panel, string title, string value)
        {
            var box = new TextBox { Text = value ?? "", Dock = DockStyle.Fill };
            panel.Controls.Add(new Label { AutoSize = true, Text = PacketParser.Utilities.GetTranslate(title) });
            panel.Controls.Add(box);
            return box;
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // The combo is bound to the depots returned for the accounting system; a null
                // result is bound as null.
                var depots = (await DepotBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting))?.ToList();
                if (IsDisposed)
                    return;
                CMBDepot.DataSource = depots;
                var defaultDepot = await DepotBusiness.GetDefaultDepotGuidAsync(ContextGuid);
                // The default depot is selected only if it is in the list, and IsDisposed is
                // checked again because the form may have closed during the second await.
                if (!IsDisposed && depots?.Any(q => q.Guid == defaultDepot) == true)
                    CMBDepot.SelectedValue = defaultDepot;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            // This sits outside the try, so the lines are shown even when loading the depots
            // fails.
            ShowLines();
        }

        private void ShowLines()
        {
            // Rows are rebuilt from the document every time, ordered by Ordinal, so the grid
            // follows DetailList after each add or remove.
            DGrid.DataSource = _receipt.DetailList
                .OrderBy(q => q.Ordinal)
                .Select(q => new Row { Guid = q.Guid, Product = q.ProductName, Unit = q.ProductVahed, Depot = q.DepotName, Quantity = q.QuantityString, Description = q.Description })
                .ToList();
            if (DGrid.Columns[nameof(Row.Guid)] is DataGridViewColumn c) c.Visible = false;
        }

        private async Task AddLineAsync()
        {
            try
            {
                // The code is trimmed before the lookup; an unknown code shows a warning and adds
                // no line.
                var product = await ProductCompactBusiness.GetAsync(ContextGuid, TXTProductCode.Text.Trim(), EnSystem.Accounting);
                if (product == null)
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate("کالایی با این کد یافت نشد"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // With no depot selected, no line is added and no message appears; this check runs
                // only after the product has been found.
                if (CMBDepot.SelectedValue is not Guid depotGuid)
                    return;
                // The line is created in the document first and then given its product, depot and
                // quantity in that order; an exception at any step is logged and the grid is not
                // refreshed.
                var det = await _receipt.AddNewDetailAsync(EnSystem.Accounting, Token);
                await det.SetProductGuidAsync(product.Guid, EnSystem.Accounting, Token);
                await det.SetDepotGuidAsync(depotGuid, Token);
                await det.SetQuantityAsync(EnSystem.Accounting, NUMQuantity.Value, Token);
                // The code box is cleared and focused so the next code can be typed straight away.
                TXTProductCode.Clear();
                TXTProductCode.Focus();
                ShowLines();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task RemoveLineAsync()
        {
            // Without a current row nothing happens; the row's hidden Guid identifies the line to
            // remove.
            if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                return;
            await _receipt.RemoveDetailAsync(row.Guid, Token);
            ShowLines();
        }

        private async Task SaveAsync()
        {
            try
            {
                // Header edits reach the document only here, right before it is stored.
                _receipt.DriverName = TXTDriverName.Text;
                _receipt.CarNumber = TXTCarNumber.Text;
                _receipt.BarnameNo = TXTBarnameNo.Text;
                _receipt.Description = TXTDescription.Text;
                var res = await _receipt.SaveAsync(EnSystem.Accounting, token: Token);
                // On an error the message is shown and the form stays open with the edits in
                // place.
                if (res.HasError)
                {
                    MessageBox.Show(this, res.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // OK tells the caller that the document was saved.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This is the grid's row shape; Guid is hidden after binding and is used only to find the
        /// line to remove.
        /// </summary>
        private sealed class Row
        {
            public Guid Guid { get; set; }
            [DisplayName("کالا")] public string Product { get; set; }
            [DisplayName("واحد")] public string Unit { get; set; }
            [DisplayName("انبار")] public string Depot { get; set; }
            [DisplayName("مقدار")] public string Quantity { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
        }
    }
}
