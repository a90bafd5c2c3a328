/*
 * Edits one of five stored product lists at a time. Choosing a level builds a CLSAndoridSpecial
 * for that level's key and shows its title and products in the grid. Product codes typed in are
 * looked up and appended to _rows, which the grid is bound to, and the grid's Delete removes rows
 * from the same list. Save, by button or F5, writes the title and the grid's product Guids in grid
 * order back into the current object, saves it and shows the result. _current and _rows are
 * replaced on every level change.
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
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using Serilog;

namespace AccountingUi.Products.SpecialGroup
{
    /// <summary>
    /// The five special product lists the online shop's app shows (CLSAndoridSpecial, levels 1 to 5): each has a
    /// title and its products. A product is added by its code and removed with Delete; Save stores the chosen list.
    /// </summary>
    public class FrmSpecialProductsList : CacheBaseForm
    {
        private readonly ComboBox CMBLevel;
        private readonly TextBox TXTTitle;
        private readonly TextBox TXTCode;
        private readonly DataGridView DGrid;
        private readonly Button BTNAdd;
        private readonly Button BTNSave;
        /// <summary>
        /// Null until the first level loads; SaveAsync does nothing while it is null.
        /// </summary>
        private CLSAndoridSpecial _current;
        /// <summary>
        /// Bound to the grid, so adds and user deletes go straight into it; SaveAsync reads it to
        /// build the product list.
        /// </summary>
        private BindingList<Row> _rows = new BindingList<Row>();

        public IMenuAccess Access { get; private set; }

        public FrmSpecialProductsList(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            Access = access;
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            CMBLevel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 90 };
            // The items are boxed ints 1 to 5, which is why the change handler can cast
            // SelectedItem to int.
            for (var i = 1; i <= 5; i++)
                CMBLevel.Items.Add(i);
            TXTTitle = new TextBox { Width = 220 };
            TXTCode = new TextBox { Width = 120 };
            BTNAdd = ListFormParts.NewButton("افزودن کالا");
            BTNSave = ListFormParts.NewButton("ثبت (F5)");
            top.Controls.AddRange(new Control[]
            {
                new Label { Text = PacketParser.Utilities.GetTranslate("لیست"), AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, CMBLevel,
                new Label { Text = PacketParser.Utilities.GetTranslate("عنوان"), AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, TXTTitle,
                new Label { Text = PacketParser.Utilities.GetTranslate("کد کالا"), AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, TXTCode,
                BTNAdd, BTNSave
            });
            // Cells are read-only but rows can be deleted; with a BindingList source, a deleted
            // grid row is also removed from _rows.
            DGrid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = true,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RightToLeft = RightToLeft.Yes
            };
            // The Guid column is bound but hidden after each binding; it only identifies the
            // product for saving.
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Guid)] is DataGridViewColumn c) c.Visible = false; };
            Controls.Add(DGrid);
            Controls.Add(top);

            CMBLevel.SelectedIndexChanged += (s, e) => LoadLevel((int)CMBLevel.SelectedItem);
            BTNAdd.Click += async (s, e) => await AddAsync();
            // Enter in the code box adds the product in the same way as the button.
            TXTCode.KeyDown += async (s, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                e.Handled = true;
                await AddAsync();
            };
            BTNSave.Click += async (s, e) => await SaveAsync();
            KeyPreview = true;
            // With KeyPreview set, F5 saves and Escape closes from any control on the form.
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

            Text = PacketParser.Utilities.GetTranslate("لیست کالاهای ویژه");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Size = new System.Drawing.Size(820, 520);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Selecting the first item raises SelectedIndexChanged, so list 1 loads as soon as the
            // form opens.
            CMBLevel.SelectedIndex = 0;
        }

        private async void LoadLevel(int level)
        {
            try
            {
                // The object for a level is built from the key Android_Special_ plus the level
                // number, for example Android_Special_3 for level 3. Its Title and ListProducts
                // are read right after.
                _current = new CLSAndoridSpecial(ContextGuid, "Android_Special_" + level);
                _current.Level = (short)level;
                TXTTitle.Text = _current.Title;
                var rows = new BindingList<Row>();
                // Products are looked up one at a time. A Guid with no product found still gets a
                // row, with code 0 and the Guid text as its name, so saving keeps it.
                foreach (var guid in _current.ListProducts)
                {
                    var product = await ProductCompactBusiness.GetAsync(ContextGuid, guid);
                    rows.Add(new Row { Guid = guid, Code = product?.Code ?? 0, Name = product?.Name ?? guid.ToString() });
                }
                // The rows are swapped in only if the form is still open after the lookups.
                if (IsDisposed)
                    return;
                _rows = rows;
                DGrid.DataSource = _rows;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task AddAsync()
        {
            try
            {
                // An empty code, after FixString and trimming, is ignored without a message.
                var code = PacketParser.Text.FixString(TXTCode.Text).Trim();
                if (code.Length == 0)
                    return;
                var product = await ProductCompactBusiness.GetAsync(ContextGuid, code);
                // A null product and a product with an empty Guid both count as not found.
                if (product == null || product.Guid == Guid.Empty)
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate($"کالایی با کد {code} یافت نشد"));
                    return;
                }
                // A product already in the list is not added again, but the code box is still
                // cleared.
                if (_rows.All(r => r.Guid != product.Guid))
                    _rows.Add(new Row { Guid = product.Guid, Code = product.Code, Name = product.Name });
                TXTCode.Clear();
                TXTCode.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SaveAsync()
        {
            if (_current == null)
                return;
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Commas in the title become spaces, so "A,B" is stored as "A B".
                _current.Title = TXTTitle.Text.Replace(",", " ").Trim();
                // The saved list follows the grid's current order and leaves out any deleted rows.
                _current.ListProducts = _rows.Select(r => r.Guid).ToList();
                ret.AddReturnedValue(await _current.SaveAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is added to the same result object, so the user sees it through
                // the usual save message.
                ret.AddReturnedValue(ex);
            }
            await this.ShowReturnedSavedFuncInfoAsync(ret);
        }

        private sealed class Row
        {
            public Guid Guid { get; set; }
            [DisplayName("کد")] public long Code { get; set; }
            [DisplayName("نام کالا")] public string Name { get; set; }
        }
    }
}
