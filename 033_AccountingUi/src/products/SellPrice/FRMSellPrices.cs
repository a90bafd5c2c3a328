/*
 * Changes the sale prices of many products in one save. OnLoad fills the group combo, with an
 * every-group entry first, and fills a grid with the active sale price levels, each at percent 0.
 * The user types a percent for each level and picks the group, the kind of change and the
 * rounding. SaveAsync sends the levels with a positive percent and those choices to
 * ProductSetSellPricesBusiness.SaveRangeAsync in one call. Picking another group runs
 * LoadSelectedGroups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Products;
using EntityCache.Business.Products.ProductPrices;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Products.SellPrice
{
    /// <summary>
    /// The sale prices of many products at once (ProductSetSellPricesBusiness): for the products of the chosen group
    /// (with its sub-groups, or of every group), each sale price level with a percent is raised, lowered or set by
    /// the profit over the product's buy price, then rounded by «کسر ریال». Opened on the sale prices
    /// (EnPriceLevelType.Sell) the percents change the current prices; on the buy prices (Buy) the prices are worked
    /// out from the last buy price.
    /// </summary>
    public partial class FRMSellPrices
    {
        private readonly EnPriceLevelType _priceLevelType;
        /// <summary>
        /// The group combo is bound to this source, and its CurrentChanged event drives
        /// LoadSelectedGroups.
        /// </summary>
        private readonly BindingSource prdGroupBusinessBindingSource = new BindingSource();
        /// <summary>
        /// Sent as GroupGuidList in the save.
        /// </summary>
        private List<Guid> _groups;
        private readonly ComboBox CMBGroup;
        private readonly ComboBox CMBType;
        private readonly NumericUpDown NUMKasreRial;
        private readonly CheckBox CHKUpToDown;
        private readonly DataGridView DGrid;

        public FRMSellPrices(string contextGuid, EnPriceLevelType priceLevelType) : base(contextGuid)
        {
            _priceLevelType = priceLevelType;
            // Controls added without a cell flow four to a row. The first row holds the group
            // label and combo and the change-type label and combo; the second holds the rounding
            // label, its number and the check box.
            var top = new TableLayoutPanel { Dock = DockStyle.Top, Height = 64, ColumnCount = 4, RowCount = 2 };
            CMBGroup = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, DataSource = prdGroupBusinessBindingSource, DisplayMember = nameof(PrdGroupBusiness.Name) };
            CMBType = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (EnProductChangePriceType type in Enum.GetValues(typeof(EnProductChangePriceType)))
                CMBType.Items.Add(type);
            // Opened on buy prices the default change is Profit; opened on sale prices it is
            // Increase. Either way SelectedItem is never null, so the cast in SaveAsync always has
            // a value.
            CMBType.SelectedItem = priceLevelType == EnPriceLevelType.Buy ? EnProductChangePriceType.Profit : EnProductChangePriceType.Increase;
            // Whole numbers from 0 up to one billion, stepping by 10; sent as KasreRial.
            NUMKasreRial = new NumericUpDown { Dock = DockStyle.Fill, Maximum = 1000000000, Increment = 10 };
            // Checked by default; sent as UpToDown.
            CHKUpToDown = new CheckBox { Dock = DockStyle.Fill, Text = PacketParser.Utilities.GetTranslate("گرد کردن به بالا"), Checked = true };
            top.Controls.Add(new Label { AutoSize = true, Text = PacketParser.Utilities.GetTranslate("گروه کالا") });
            top.Controls.Add(CMBGroup);
            top.Controls.Add(new Label { AutoSize = true, Text = PacketParser.Utilities.GetTranslate("نوع تغییر") });
            top.Controls.Add(CMBType);
            top.Controls.Add(new Label { AutoSize = true, Text = PacketParser.Utilities.GetTranslate("کسر ریال") });
            top.Controls.Add(NUMKasreRial);
            top.Controls.Add(CHKUpToDown);

            DGrid = ListFormParts.NewGrid();
            DGrid.ReadOnly = false;
            // Only the Percent column can be edited, and Guid is hidden. This runs after each
            // binding because the columns are regenerated.
            DGrid.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn column in DGrid.Columns)
                    column.ReadOnly = column.Name != nameof(Row.Percent);
                if (DGrid.Columns[nameof(Row.Guid)] is DataGridViewColumn c) c.Visible = false;
            };
            var buttons = ListFormParts.NewButtonBar();
            var btnSave = ListFormParts.NewButton("ثبت (F5)");
            btnSave.Click += async (s, e) => await SaveAsync();
            buttons.Controls.Add(btnSave);
            Controls.Add(DGrid);
            Controls.Add(top);
            Controls.Add(buttons);
            prdGroupBusinessBindingSource.CurrentChanged += (s, e) => LoadSelectedGroups();

            ListFormParts.SetLook(this, priceLevelType == EnPriceLevelType.Buy ? "ثبت اتوماتیک قیمت کالاها" : "افزایش قیمت کالاها", 700, 480);
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F5)
                {
                    e.Handled = true;
                    await SaveAsync();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // LoadJustParents = false brings sub-groups as well as top groups; all are sorted
                // by name.
                var groups = (await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter { System = system, LoadJustParents = false }))?.OrderBy(q => q.Name).ToList()
                             ?? new List<PrdGroupBusiness>();
                // The entry with Guid.Empty, at index 0, stands for every group and is the first
                // selection.
                groups.Insert(0, new PrdGroupBusiness(ContextGuid) { Guid = Guid.Empty, Name = PacketParser.Utilities.GetTranslate("همه گروه ها") });
                // Only active levels of the Sell type are loaded, also when the form is opened on
                // buy prices. In both modes the percents are therefore given per sale level.
                var levels = await ProductPriceLevelBusiness.GetAllAsync(ContextGuid, system, new ProductPriceLevelFilter { Status = true, Type = EnPriceLevelType.Sell });
                if (IsDisposed)
                    return;
                prdGroupBusinessBindingSource.DataSource = groups;
                DGrid.DataSource = new BindingList<Row>((levels ?? Enumerable.Empty<ProductPriceLevelBusiness>())
                    .Select(q => new Row { Guid = q.Guid, Name = q.Name }).ToList());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SaveAsync()
        {
            try
            {
                DGrid.EndEdit();
                // A zero percent leaves that level out. Negative percents are dropped too, because
                // a decrease is chosen by the change type and not by the sign. Percents of 10, 0
                // and 5 send two pairs.
                var list = (DGrid.DataSource as IEnumerable<Row> ?? Enumerable.Empty<Row>())
                    .Where(q => q.Percent > 0).Select(q => Tuple.Create(q.Guid, q.Percent)).ToList();
                var item = new ProductSetSellPricesBusiness(ContextGuid)
                {
                    List = list,
                    KasreRial = NUMKasreRial.Value,
                    GroupGuidList = _groups,
                    Type = (EnProductChangePriceType)CMBType.SelectedItem,
                    PriceLevelType = _priceLevelType,
                    UpToDown = CHKUpToDown.Checked
                };
                // One call saves the whole range; the form only reads its result.
                var res = await ProductSetSellPricesBusiness.SaveRangeAsync(ContextGuid, system, item);
                if (res.HasError)
                {
                    MessageBox.Show(this, res.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // OK tells the opener that prices were changed.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            /// <summary>
            /// Hidden in the grid; sent with the percent to identify the level.
            /// </summary>
            public Guid Guid { get; set; }
            [DisplayName("سطح قیمت")] public string Name { get; set; }
            [DisplayName("درصد")] public decimal Percent { get; set; }
        }
    }
}
