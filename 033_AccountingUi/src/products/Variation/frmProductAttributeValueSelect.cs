/*
 * OnLoad reads every attribute value of the context and binds to the list only those whose
 * MasterGuid is the given attribute, sorted by value. A double click, Enter in the list or OK
 * passes the selected item to Accept, which stores it in CurrentValue and closes with OK. With
 * nothing selected, Accept does nothing and the window stays open. Load errors are only logged,
 * leaving the list empty.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting.ProductAttrebutes;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.Products.Variation
{
    /// <summary>
    /// Picks one value of a product attribute (e.g. "قرمز" of "رنگ"); OK leaves it in CurrentValue.
    /// </summary>
    public class frmProductAttributeValueSelect : CacheBaseForm
    {
        private readonly Guid _attributeGuid;
        private readonly ListBox LSTValues;
        private readonly Button BTNOk;
        private readonly Button BTNCancel;

        public ProductAttributeValueReportBusiness CurrentValue { get; private set; }

        public frmProductAttributeValueSelect(string contextGuid, Guid attributeGuid) : base(contextGuid)
        {
            _attributeGuid = attributeGuid;
            // The items are the value objects themselves, shown through NameForDisplay, so
            // SelectedItem can be returned as it is.
            LSTValues = new ListBox { Dock = DockStyle.Fill, DisplayMember = nameof(ProductAttributeValueReportBusiness.NameForDisplay), RightToLeft = RightToLeft.Yes };
            LSTValues.DoubleClick += (s, e) => Accept();
            LSTValues.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Accept(); };

            var buttons = ListFormParts.NewButtonBar();
            BTNOk = ListFormParts.NewButton("تایید", 90);
            BTNCancel = new Button { Text = PacketParser.Utilities.GetTranslate("انصراف"), Width = 90, DialogResult = DialogResult.Cancel };
            BTNOk.Click += (s, e) => Accept();
            buttons.Controls.Add(BTNOk);
            buttons.Controls.Add(BTNCancel);
            Controls.Add(LSTValues);
            Controls.Add(buttons);

            Text = PacketParser.Utilities.GetTranslate("انتخاب مقدار ویژگی");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(360, 400);
            CancelButton = BTNCancel;
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // All values of the context are read, and the attribute is filtered for in memory
                // below.
                var values = await ProductAttributeValueBusiness.GetAllAsync(ContextGuid);
                // The window may have closed during the read; binding is then skipped.
                if (IsDisposed)
                    return;
                LSTValues.DataSource = (values ?? Enumerable.Empty<ProductAttributeValueReportBusiness>())
                    .Where(q => q.MasterGuid == _attributeGuid)
                    .OrderBy(q => q.Value)
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Accept()
        {
            // SelectedItem is null when the list is empty or nothing is chosen, and Accept then
            // returns without closing.
            if (!(LSTValues.SelectedItem is ProductAttributeValueReportBusiness value))
                return;
            CurrentValue = value;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
