using AccountingUi.UC;
using EntityCache.Business;
using FormCustom.Cache;
using System.Linq;
using System.Windows.Forms;

namespace AccountingUi.BarCode
{
    /// <summary>
    /// Choice among the products found for a scanned code with the suffixes "+1", "+2" and "+3"
    /// (CLSFactor); the ones not found come as null. OK hands the chosen one back in Data.
    /// </summary>
    public class FRMMultibarcode : CacheBaseForm
    {
        private readonly ListBox list = new() { Dock = DockStyle.Fill, DisplayMember = nameof(ProductCompactBusiness.Name) };

        /// <summary>The chosen product, as a ProductMicroBusiness.</summary>
        public object Data { get; private set; }

        public FRMMultibarcode(string contextGuid, params ProductCompactBusiness[] products) : base(contextGuid)
        {
            ListFormParts.SetDialogLook(this, "انتخاب کالا", 360, 240);
            foreach (var p in products.Where(p => p != null && p.Guid != System.Guid.Empty))
                list.Items.Add(p);
            if (list.Items.Count > 0) list.SelectedIndex = 0;
            var bar = ListFormParts.NewButtonBar();
            var btnOk = ListFormParts.NewButton("تایید");
            var btnCancel = ListFormParts.NewButton("انصراف");
            btnOk.Click += (s, e) => Choose();
            list.DoubleClick += (s, e) => Choose();
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            bar.Controls.Add(btnOk);
            bar.Controls.Add(btnCancel);
            Controls.Add(list);
            Controls.Add(bar);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void Choose()
        {
            if (list.SelectedItem is not ProductCompactBusiness p) return;
            Data = new ProductMicroBusiness(ContextGuid) { Guid = p.Guid, Name = p.Name };
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
