/*
 * Loads product attributes, ordered by Ordinal, into a checked list and checks those whose Guid
 * the caller passed. It reads back the checked attributes' Guids. _items and the list items are
 * filled in the same order, so list index i is _items[i].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using Serilog;

namespace AccountingUi.Products.Variation.UserControls
{
    /// <summary>
    /// The product's variation attributes (رنگ، سایز ...): every active attribute in a checked list;
    /// the checked ones are SelectedGuidList.
    /// </summary>
    public class UcAllVariationSelect : UserControl
    {
        private readonly CheckedListBox _list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private List<ProductAttributeReportBusiness> _items = new List<ProductAttributeReportBusiness>();

        public UcAllVariationSelect() => Controls.Add(_list);

        /// <summary>
        /// Checked positions are mapped to Guids through _items; indices beyond its end are
        /// dropped.
        /// </summary>
        public List<Guid> SelectedGuidList =>
            _list.CheckedIndices.Cast<int>().Where(i => i < _items.Count).Select(i => _items[i].Guid).ToList();

        /// <summary>Loads every active attribute and checks those in selected.</summary>
        public async Task InitAsync(string contextGuid, List<Guid> selected)
        {
            try
            {
                // A null result gives an empty list.
                var all = (await ProductAttributeBusiness.GetAllAsync(contextGuid, true))?.OrderBy(q => q.Ordinal).ToList()
                          ?? new List<ProductAttributeReportBusiness>();
                void Fill()
                {
                    _items = all;
                    _list.Items.Clear();
                    foreach (var item in all)
                        _list.Items.Add(item.Name, selected?.Contains(item.Guid) ?? false);
                }
                // Fill touches controls, so it runs on the UI thread when InitAsync resumes on
                // another thread.
                if (InvokeRequired) Invoke(new Action(Fill)); else Fill();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
