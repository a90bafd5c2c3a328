/*
 * Edits one variation in memory only. The constructor copies the variation's name, code and first
 * sell price into the fields. Save checks the name, writes the three fields back into the same
 * ProductBusiness object, marks it changed and closes with OK. Cancel closes without touching the
 * variation.
 */
using System;
using System.Windows.Forms;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.Entities;

namespace AccountingUi.Products.Variation
{
    /// <summary>
    /// The fields of one generated variation that its master cannot give it (name, code, first
    /// sell price); OK writes them to the variation, which is stored with the master.
    /// </summary>
    public class frmProductAttributeSetValue : CacheBaseForm
    {
        private readonly ProductBusiness _product;
        private readonly TextBox _txtName = new TextBox { Width = 300 };
        private readonly TextBox _txtCode = new TextBox { Width = 150 };
        /// <summary>
        /// Whole numbers only, from 0 up to 1,000,000,000,000.
        /// </summary>
        private readonly NumericUpDown _numSell = new NumericUpDown { Width = 150, Maximum = 1000000000000m, DecimalPlaces = 0, ThousandsSeparator = true };

        public frmProductAttributeSetValue(string contextGuid, ProductBusiness product, ProductBusiness masterProduct) : base(contextGuid)
        {
            _product = product;
            Text = PacketParser.Utilities.GetTranslate("مشخصات تنوع کالا") + " : " + (masterProduct?.Name ?? "");
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            void Row(string title, Control c)
            {
                table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate(title), AutoSize = true, Anchor = AnchorStyles.Right });
                table.Controls.Add(c);
            }
            Row("نام", _txtName);
            Row("کد", _txtCode);
            Row("قیمت فروش", _numSell);
            // DialogResult.None keeps the click from closing the form by itself, so Save can
            // refuse an empty name and keep the window open.
            var ok = new Button { Text = PacketParser.Utilities.GetTranslate("تایید"), DialogResult = DialogResult.None };
            var cancel = new Button { Text = PacketParser.Utilities.GetTranslate("انصراف"), DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => Save();
            table.Controls.Add(ok);
            table.Controls.Add(cancel);
            Controls.Add(table);
            AcceptButton = ok;
            CancelButton = cancel;
            // A null product leaves the name and code boxes empty.
            _txtName.Text = product?.Name ?? "";
            _txtCode.Text = product?.IdProduct ?? "";
            // Assigning a Value outside Minimum and Maximum throws, so the price is clamped first.
            // A Sell1 of -5 shows as 0, and a null product also shows 0.
            _numSell.Value = Math.Min(_numSell.Maximum, Math.Max(0, product?.Sell1 ?? 0));
        }

        private void Save()
        {
            if (string.IsNullOrWhiteSpace(_txtName.Text))
            {
                MessageBox.Show(PacketParser.Utilities.GetTranslate("نام تنوع کالا وارد نشده است"), Text);
                _txtName.Focus();
                return;
            }
            // The name must contain something other than white space; it is stored trimmed.
            _product.Name = _txtName.Text.Trim();
            _product.IdProduct = _txtCode.Text.Trim();
            // Code is taken from the code text through ParseToLong, with 0 passed as the second
            // argument.
            _product.Code = PacketParser.Utilities.ParseToLong(_product.IdProduct, 0);
            _product.Sell1 = _numSell.Value;
            // A variation still New keeps that state; any other state becomes Edited.
            if (_product.ChangeStatus != EntityChangeSt.New) _product.ChangeStatus = EntityChangeSt.Edited;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
