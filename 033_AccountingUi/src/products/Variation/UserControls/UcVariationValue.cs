using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting.ProductAttrebutes;
using Serilog;

namespace AccountingUi.Products.Variation.UserControls
{
    /// <summary>
    /// The attribute values a master product's variations can take: a checked list of the values of
    /// the master's attributes ("رنگ - قرمز"); the checked ones are SelectedGuids.
    /// </summary>
    public class UcVariationValue : UserControl
    {
        private readonly CheckedListBox _list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private List<ProductAttributeValueReportBusiness> _items = new List<ProductAttributeValueReportBusiness>();

        public UcVariationValue() => Controls.Add(_list);

        public List<Guid> SelectedGuids =>
            _list.CheckedIndices.Cast<int>().Where(i => i < _items.Count).Select(i => _items[i].ValueGuid).ToList();

        /// <summary>Lists the values of the attributes in attributeGuids (every value when it is null).</summary>
        public void SetContextGuid(string contextGuid, List<Guid> attributeGuids) => _ = LoadAsync(contextGuid, attributeGuids);

        private async Task LoadAsync(string contextGuid, List<Guid> attributeGuids)
        {
            try
            {
                var all = (await ProductAttributeValueBusiness.GetAllAsync(contextGuid))?.ToList()
                          ?? new List<ProductAttributeValueReportBusiness>();
                var items = all.Where(v => attributeGuids == null || attributeGuids.Contains(v.MasterGuid))
                    .OrderBy(v => v.AttributeName).ThenBy(v => v.Value).ToList();
                void Fill()
                {
                    _items = items;
                    _list.Items.Clear();
                    foreach (var item in items) _list.Items.Add(item.NameForDisplay);
                }
                if (IsDisposed) return;
                if (InvokeRequired) Invoke(new Action(Fill)); else Fill();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
