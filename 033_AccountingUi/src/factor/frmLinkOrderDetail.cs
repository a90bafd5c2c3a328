/*
 * Lets the user tie each line of _order to a line of the reference invoice that has the same
 * product. The constructor builds a three-column grid. The Load handler fetches the reference
 * invoice and adds one row per line, each with a combo box of matching reference lines. The OK
 * button writes each choice back into that line's ReferenceGuid and closes with OK. The passed
 * OrderBusiness lines are edited in place, and closing any other way leaves them unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.factor
{
    /// <summary>
    /// پیوند ردیف های صورت حساب مرجوعی به ردیف های صورت حساب مرجع (clsOrder.LinkOrderAsync): برای هر
    /// ردیف، ردیفی از مرجع با همان کالا برگزیده می شود و با تایید در ReferenceGuid ردیف می نشیند.
    /// </summary>
    public class frmLinkOrderDetail : CacheBaseForm
    {
        private readonly Guid _refOrderGuid;
        private readonly OrderBusiness _order;
        private readonly DataGridView grid;
        private List<OrderDetailBusiness> _refRows = new List<OrderDetailBusiness>();

        public frmLinkOrderDetail(string contextGuid, Guid refOrderGuid, OrderBusiness order) : base(contextGuid)
        {
            _refOrderGuid = refOrderGuid;
            _order = order;
            Text = PacketParser.Utilities.GetTranslate("پیوند ردیف ها به صورت حساب مرجع");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(700, 400);
            grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AutoGenerateColumns = false, RightToLeft = RightToLeft.Yes };
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Product", HeaderText = "کالا", ReadOnly = true, Width = 250 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Quantity", HeaderText = "مقدار", ReadOnly = true, Width = 80 });
            // The combo items are anonymous objects. DisplayMember and ValueMember bind to their
            // Text and Guid properties, so a cell's Value is the Guid of the chosen reference
            // line.
            grid.Columns.Add(new DataGridViewComboBoxColumn { Name = "Reference", HeaderText = "ردیف مرجع", DisplayMember = "Text", ValueMember = "Guid", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            var btnOk = new Button { Text = PacketParser.Utilities.GetTranslate("تایید"), Dock = DockStyle.Bottom, Height = 34 };
            btnOk.Click += BtnOk_Click;
            Controls.Add(grid);
            Controls.Add(btnOk);
            Load += FrmLinkOrderDetail_Load;
        }

        /// <summary>
        /// This is an async void handler, so exceptions are logged here. The grid keeps whatever
        /// rows were added before the failure.
        /// </summary>
        private async void FrmLinkOrderDetail_Load(object sender, EventArgs e)
        {
            try
            {
                var refOrder = await OrderBusiness.GetAsync(ContextGuid, _refOrderGuid);
                // A missing invoice or line list gives an empty list, so every row then offers
                // only the blank choice.
                _refRows = refOrder?.ListKala?.ToList() ?? new List<OrderDetailBusiness>();
                foreach (var row in _order.ListKala)
                {
                    var i = grid.Rows.Add(row.ProductName, row.Quantity.ToString("N2"));
                    var cell = (DataGridViewComboBoxCell)grid.Rows[i].Cells["Reference"];
                    // The blank Guid.Empty entry always comes first, and choosing it clears the
                    // link.
                    var choices = new List<object> { new { Guid = Guid.Empty, Text = "" } };
                    choices.AddRange(_refRows.Where(q => q.ProductGuid == row.ProductGuid)
                        .Select(q => (object)new { q.Guid, Text = $"{q.ProductName} - {q.Quantity:N2} × {q.Price:N0}" }));
                    cell.DataSource = choices;
                    // A stored link is kept if it points to any line of the reference invoice.
                    // Otherwise the first reference line with the same product is preselected, or
                    // Guid.Empty when there is none. Example: a stored Guid not in _refRows, with
                    // matching lines A and B, gives A.
                    var current = row.ReferenceGuid ?? Guid.Empty;
                    cell.Value = _refRows.Any(q => q.Guid == current) ? current
                        : _refRows.Where(q => q.ProductGuid == row.ProductGuid).Select(q => q.Guid).FirstOrDefault();
                    // Tag carries the detail line, so BtnOk_Click writes back to the same object.
                    grid.Rows[i].Tag = row;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow r in grid.Rows)
            {
                if (r.Tag is OrderDetailBusiness row)
                {
                    // A cell whose value is not a Guid counts as no link. Guid.Empty is stored as
                    // a null ReferenceGuid.
                    var guid = r.Cells["Reference"].Value is Guid g ? g : Guid.Empty;
                    row.ReferenceGuid = guid == Guid.Empty ? (Guid?)null : guid;
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
