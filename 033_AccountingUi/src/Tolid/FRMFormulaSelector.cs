/*
 * Builds a new production sheet (TolidBusiness) from one production formula multiplied by a count.
 * GetFactoryAsync loads all formulas, and the constructor keeps only those whose Status is true,
 * sorted by title. AcceptAsync copies the formula's material lines, output lines and costs into a
 * new TolidBusiness, scaling quantities and prices by the count. Tolid is set, and the dialog
 * closes with OK, only after all three lists are added. An exception is logged and leaves Tolid
 * unset with the dialog still open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid.Base;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Tolid
{
    /// <summary>
    /// Picks a production formula and how many times it is produced. OK leaves in Tolid a production sheet with the
    /// formula's materials and outputs (quantities times the count) and its costs (prices times the count).
    /// </summary>
    public class FRMFormulaSelector : CacheBaseForm
    {
        /// <summary>
        /// Every list read and write in this dialog uses the Tolid system.
        /// </summary>
        private const EnSystem system = EnSystem.Tolid;
        private readonly ComboBox CMBFormula;
        private readonly NumericUpDown NUMCount;

        public IMenuAccess Access { get; }
        public TolidBusiness Tolid { get; private set; }

        private FRMFormulaSelector(string contextGuid, IEnumerable<TolidFormulaBusiness> formulas, TolidFormulaBusiness formula, double count, IMenuAccess access)
            : base(contextGuid)
        {
            Access = access;
            // Null entries and inactive formulas are dropped. If nothing remains, the combo has no
            // selection and AcceptAsync returns without doing anything.
            var list = formulas.Where(q => q != null && q.Status).OrderBy(q => q.Title).ToList();
            CMBFormula = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = nameof(TolidFormulaBusiness.Title), DataSource = list };
            // The formula passed in is preselected when a listed formula has the same Guid;
            // otherwise the first formula is selected.
            CMBFormula.SelectedItem = list.FirstOrDefault(q => q.Guid == formula?.Guid) ?? list.FirstOrDefault();
            // A count of 0 or less opens as 1. The allowed range is 0.01 to 1,000,000 with two
            // decimals, so a count of 0.0 shows as 1.00.
            NUMCount = new NumericUpDown { Dock = DockStyle.Fill, DecimalPlaces = 2, Minimum = 0.01m, Maximum = 1000000, Value = count > 0 ? (decimal)count : 1 };
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate("فرمول تولید"), Dock = DockStyle.Fill }, 0, 0);
            table.Controls.Add(CMBFormula, 1, 0);
            table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate("تعداد تولید"), Dock = DockStyle.Fill }, 0, 1);
            table.Controls.Add(NUMCount, 1, 1);
            var BTNOk = ListFormParts.NewButton("تایید (F5)");
            BTNOk.Click += async (s, e) => await AcceptAsync();
            table.Controls.Add(BTNOk, 1, 2);
            Controls.Add(table);
            ListFormParts.SetDialogLook(this, "انتخاب فرمول تولید", 420, 170);
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F5)
                    await AcceptAsync();
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        /// <summary>
        /// A null result from GetAllAsync becomes an empty sequence, so the constructor's filter
        /// has something to run on.
        /// </summary>
        public static async Task<FRMFormulaSelector> GetFactoryAsync(string contextGuid, TolidFormulaBusiness formula, double count, IMenuAccess access)
            => new FRMFormulaSelector(contextGuid, await TolidFormulaBusiness.GetAllAsync(contextGuid) ?? Enumerable.Empty<TolidFormulaBusiness>(), formula, count, access);

        private async Task AcceptAsync()
        {
            try
            {
                // With no formula selected, OK does nothing and the dialog stays open.
                if (!(CMBFormula.SelectedItem is TolidFormulaBusiness formula))
                    return;
                var count = NUMCount.Value;
                // The tax units are read once and passed to the mapper for every line.
                var taxUnits = await LocalSettingBusiness.GetTaxUnitsAsync(ContextGuid);
                var tolid = new TolidBusiness(ContextGuid);
                // For each material line, a new detail is made from the sheet's current material
                // list, the formula line is mapped onto it, and its quantity is scaled. For
                // example, 2.5 units with a count of 4 become 10. Lines are added one at a time,
                // so each factory call sees the lines already added.
                foreach (var item in (await formula.GetMavadListAsync(system))?.ListKala ?? new List<OrderDetailBusiness>())
                {
                    var det = await OrderDetMapper.GetInstance(taxUnits).MapAsync(ContextGuid, item,
                        await OrderDetailBusiness.OrderDetailFactoryAsync(ContextGuid, await tolid.GetMavadListAsync(system)));
                    await det.SetQuantityAsync(system, item.Quantity * count);
                    await tolid.AddMavadListAsync(system, new List<OrderDetailBusiness> { det });
                }
                // Output lines follow the same steps as the materials, against the sheet's export
                // list.
                foreach (var item in (await formula.GetExportListAsync(system))?.ListKala ?? new List<OrderDetailBusiness>())
                {
                    var det = await OrderDetMapper.GetInstance(taxUnits).MapAsync(ContextGuid, item,
                        await OrderDetailBusiness.OrderDetailFactoryAsync(ContextGuid, await tolid.GetExportListAsync(system)));
                    await det.SetQuantityAsync(system, item.Quantity * count);
                    await tolid.AddExportListAsync(system, new List<OrderDetailBusiness> { det });
                }
                // Each cost gets a new Guid, so the sheet's costs do not reuse the formula's
                // Guids. The price is multiplied by the count and rounded to a whole number, with
                // midpoints going to the even value: 333 × 1.5 = 499.5 gives 500, and 5 × 0.5 =
                // 2.5 gives 2. A null HazineList adds an empty list.
                await tolid.AddHazineListAsync(formula.HazineList?.Select(h => (IBaseHazineBusiness)new TolidHazineBusiness(ContextGuid)
                {
                    Guid = Guid.NewGuid(),
                    MoeinGuid = h.MoeinGuid,
                    TafsilGuid = h.TafsilGuid,
                    Price = Math.Round(h.Price * count),
                    Description = h.Description,
                    Type = h.Type
                }).ToList() ?? new List<IBaseHazineBusiness>(), system);
                // Tolid is assigned only here, after every list has been added, so a failure part
                // way through leaves it unset.
                Tolid = tolid;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The error is only logged; Tolid is not set and the dialog stays open.
                Log.Error(ex, "");
            }
        }
    }
}
