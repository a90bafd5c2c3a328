/*
 * Builds a default product name from the product record, the product relations of the group
 * selected in the group grid, and the technical entries matched by FilterTechnical, using the
 * naming options in prdNameCreate. The group relations and the product record load at the same
 * time, and the name is assembled only after both, together with the technical list, have arrived.
 * Any case that does not qualify, is cancelled, or fails ends with an empty string.
 */
using DevComponents.DotNetBar;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// Returns the generated name, or an empty string. The method never throws: cancellation
        /// and other errors are caught and turned into an empty result.
        /// </summary>
        private async System.Threading.Tasks.Task<string> PrdFullCode(System.Guid guid, System.Threading.CancellationToken token)
        {
            string prdDefult = "";
            string result;
            try
            {
                // A name is built only while IsFirst is set and no product is selected
                // (SelectedGuid is empty). In every other case prdDefult keeps its starting value
                // of "" and that is what comes back.
                if (IsFirst)
                {
                    PacketParser.Settings.Accounting.AccGlobalSettings global;
                    System.Collections.Generic.IReadOnlyList<EntityCache.Business.Accounting.PrdTechnicalBusiness> technicals;
                    if (SelectedGuid == System.Guid.Empty)
                    {
                        EntityCache.Business.ProductBusiness productItemInfo = new EntityCache.Business.ProductBusiness();
                        System.Collections.Generic.IReadOnlyList<EntityCache.Business.Accounting.Selection.ProductGroupRelationBusiness> productItemGroupRelation = new System.Collections.Generic.List<EntityCache.Business.Accounting.Selection.ProductGroupRelationBusiness>();
                        // Group relations are looked up only when the group grid has a current row
                        // whose guid cell is non-empty. Otherwise the name is built with an empty
                        // relation list.
                        if (this.DGGroup.CurrentRow != null
                            && !string.IsNullOrEmpty(this.DGGroup.CurrentRow.Cells[this.DGGroup_Guid.Name].Value?.ToString()))
                        {
                            System.Guid groupGuid = new System.Guid(this.DGGroup.CurrentRow.Cells[this.DGGroup_Guid.Name].Value
                                ?.ToString());

                            // This load is started but not awaited here, so it runs while the
                            // product record loads. It is awaited further down.
                            var tempProductGroupRelation =
                                EntityCache.Business.Accounting.Selection.ProductGroupRelationBusiness.LoadDataAsync(
                                    ContextGuid,
                                    new EntityCache.Filters.Selection.ProductGroupRelationFilter()
                                    {
                                        ProductGroupGuid = new System.Guid[] { groupGuid }
                                    }, token: token);

                            productItemInfo = await EntityCache.Business.ProductBusiness.GetAsync(this.ContextGuid, this.SelectedGuid, this.system,
                                this.AccountingBase, "", token, true);
                            productItemGroupRelation = await tempProductGroupRelation;
                        }
                        else
                        {
                            productItemInfo = await EntityCache.Business.ProductBusiness.GetAsync(this.ContextGuid, this.SelectedGuid, this.system,
                                this.AccountingBase, "", token, true);
                        }

                        global = await PacketParser.Settings.Accounting.GlobalAccountingSetting
                            .GlobalSettingFileSettingAsync_All_Unit_New(ContextGuid, token);

                        technicals = await EntityCache.Business.Accounting.PrdTechnicalBusiness
                            .GetTechnicalFilterAsync(ContextGuid, FilterTechnical, token);

                        // Combines the product, its group relations, the matched technical entries
                        // and prdNameCreate into the name text.
                        prdDefult = await productItemInfo.CreateProductNameAsync(productItemGroupRelation, technicals, prdNameCreate, token);
                    }
                }
                result = prdDefult;
            }
            catch (System.OperationCanceledException)
            {
                // A cancelled load gives an empty name and is not logged. Other errors are logged
                // and also give an empty name.
                result = "";
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
                result = "";
            }
            return result;
        }
    }
}
