/*
 * Lets the user edit one product's order point and maximum stock per depot in a grid. ShowAsync
 * fills a row per given depot from the stored relations and opens the dialog; on OK, OkAsync reads
 * the rows back into PrdAnbarRelationList. The dialog only builds that list and does not store it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Products.Product.ProductOrderPoint
{
    /// <summary>
    /// One product's order points, depot by depot (the public-info page's order-point picture): the order point
    /// (Min) and the most stock to hold (Max) of each depot given. On OK PrdAnbarRelationList holds a row per
    /// depot with an order point or a maximum; the product window stores them with the product.
    /// </summary>
    public class FRMProductOrderPoint : AccountingBaseForm
    {
        private readonly List<DepotBusiness> _depots;
        private readonly Guid _prdGuid;
        /// <summary>
        /// Rows are tagged with their DepotBusiness so OkAsync can map each row back to its depot.
        /// </summary>
        private readonly DataGridView grid = ListFormParts.NewGrid(false);

        /// <summary>
        /// Stays empty unless OK is pressed; the property is set only by OkAsync.
        /// </summary>
        public List<PrdAnbarRelationBusiness> PrdAnbarRelationList { get; private set; } = new List<PrdAnbarRelationBusiness>();

        /// <summary>
        /// Despite its name this returns synchronously; a null depot list becomes an empty one, so
        /// the grid simply has no rows.
        /// </summary>
        public static FRMProductOrderPoint GetFactoryAsync(string contextGuid, List<DepotBusiness> depots, Guid prdGuid, string prdName)
            => new FRMProductOrderPoint(contextGuid, depots ?? new List<DepotBusiness>(), prdGuid, prdName);

        private FRMProductOrderPoint(string contextGuid, List<DepotBusiness> depots, Guid prdGuid, string prdName) : base(contextGuid)
        {
            _depots = depots;
            _prdGuid = prdGuid;
            ListFormParts.SetDialogLook(this, PacketParser.Utilities.GetTranslate("نقاط سفارش") + " " + prdName, 520, 360);
            // The grid is editable except for the depot name column, leaving only Min and Max open
            // to the user.
            grid.ReadOnly = false;
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Depot", HeaderText = "انبار", ReadOnly = true });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Min", HeaderText = "نقطه سفارش" });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Max", HeaderText = "حداکثر موجودی" });
            ListFormParts.AddOkCancelBody(this, grid, "تایید", OkAsync);
        }

        /// <summary>Shows the dialog after the depots' stored order points for the product are read.</summary>
        public async Task<DialogResult> ShowAsync(IWin32Window owner)
        {
            try
            {
                foreach (var depot in _depots)
                {
                    // Only the first stored relation per depot is used; with none, Min shows 0 and
                    // Max stays blank.
                    var relation = (await PrdAnbarRelationBusiness.GetAllAsync(ContextGuid, system, _prdGuid, depot.Guid))?.FirstOrDefault();
                    var i = grid.Rows.Add(depot.Name, relation?.Min ?? 0, relation?.Max);
                    grid.Rows[i].Tag = depot;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            // If reading relations fails, the dialog still opens with the rows added before the
            // failure.
            return ShowDialog(owner);
        }

        private Task OkAsync()
        {
            // Commits a cell still being edited, so a value typed just before pressing OK is
            // included.
            grid.EndEdit();
            // Min falls back to 0 when it cannot be parsed, a blank Max becomes null, and rows
            // with Min 0 and no Max are dropped. For example, Min "5" with Max blank is kept with
            // Max null, while Min "0" with Max blank is left out.
            PrdAnbarRelationList = grid.Rows.Cast<DataGridViewRow>()
                .Where(r => r.Tag is DepotBusiness)
                .Select(r => new PrdAnbarRelationBusiness(ContextGuid)
                {
                    AnbarGuid = ((DepotBusiness)r.Tag).Guid,
                    PrdGuid = _prdGuid,
                    Min = PacketParser.Utilities.ParseToDecimal(r.Cells["Min"].Value?.ToString(), decimal.Zero),
                    Max = string.IsNullOrWhiteSpace(r.Cells["Max"].Value?.ToString()) ? null : PacketParser.Utilities.ParseToDecimal(r.Cells["Max"].Value.ToString(), decimal.Zero),
                })
                .Where(q => q.Min != decimal.Zero || q.Max != null)
                .ToList();
            // Setting DialogResult to OK lets the caller of ShowAsync know the list is ready to
            // use.
            DialogResult = DialogResult.OK;
            Close();
            return Task.CompletedTask;
        }
    }
}
