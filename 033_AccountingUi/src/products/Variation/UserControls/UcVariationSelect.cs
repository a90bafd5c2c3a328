/*
 * Builds a two-column table with a label and a drop-down of values for each attribute Guid passed
 * in. GetValueList collects the selected value Guids back. Every attribute is fetched before any
 * control changes. Fill then rebuilds the table and _combos together, so both stay in the same
 * order.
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
    /// One variation of a master product: for each of the master's attributes a row with a combo
    /// of that attribute's values; GetValueList returns the chosen value of each row.
    /// </summary>
    public class UcVariationSelect : UserControl
    {
        private readonly TableLayoutPanel _table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
        /// <summary>
        /// One combo per shown attribute, in table order; GetValueList reads these.
        /// </summary>
        private readonly List<ComboBox> _combos = new List<ComboBox>();

        public UcVariationSelect()
        {
            AutoScroll = true;
            Controls.Add(_table);
        }

        /// <summary>Builds a row per attribute of attributeList; a value in selectedValues is preselected.</summary>
        public async Task InitAsync(string contextGuid, List<Guid> attributeList, List<Guid> selectedValues)
        {
            try
            {
                var rows = new List<(string Name, List<ProductAttributeValueBusiness> Values)>();
                // Attributes are fetched one after another. A Guid with no attribute found is
                // skipped, so there can be fewer rows than Guids.
                foreach (var guid in attributeList ?? new List<Guid>())
                {
                    var attribute = await ProductAttributeBusiness.GetAsync(contextGuid, guid);
                    if (attribute != null)
                        rows.Add((attribute.Name, attribute.DetailList?.ToList() ?? new List<ProductAttributeValueBusiness>()));
                }
                void Fill()
                {
                    // Clearing both the table and _combos lets InitAsync be called again for
                    // another variation.
                    _table.Controls.Clear();
                    _combos.Clear();
                    _table.RowCount = rows.Count;
                    foreach (var row in rows)
                    {
                        // The combo binds to the value objects: it shows each value's Name and
                        // gives its Guid as SelectedValue.
                        var cmb = new ComboBox
                        {
                            DropDownStyle = ComboBoxStyle.DropDownList, Width = 250,
                            DisplayMember = nameof(ProductAttributeValueBusiness.Name),
                            ValueMember = nameof(ProductAttributeValueBusiness.Guid),
                            DataSource = row.Values
                        };
                        _table.Controls.Add(new Label { Text = row.Name, AutoSize = true, Anchor = AnchorStyles.Right });
                        _table.Controls.Add(cmb);
                        _combos.Add(cmb);
                        // The preselection waits until the combo's handle exists, after it has
                        // been placed and bound. The first of the attribute's values found in
                        // selectedValues is the one selected.
                        cmb.HandleCreated += (s, e) =>
                        {
                            var selected = row.Values.FirstOrDefault(v => selectedValues?.Contains(v.Guid) ?? false);
                            if (selected != null) cmb.SelectedValue = selected.Guid;
                        };
                    }
                }
                // The controls are built on the UI thread when the await resumed on another
                // thread.
                if (InvokeRequired) Invoke(new Action(Fill)); else Fill();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The chosen value Guid of each attribute row (rows with no value are skipped).</summary>
        public List<Guid> GetValueList() =>
            _combos.Where(c => c.SelectedValue is Guid).Select(c => (Guid)c.SelectedValue).ToList();
    }
}
