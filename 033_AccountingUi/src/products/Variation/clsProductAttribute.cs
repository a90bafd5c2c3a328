/*
 * Lets the user pick attributes for a product in a selection form, then asks for a value for each
 * product attribute not already related to a pick, and returns the picks with the chosen value
 * names added to their descriptions. Product data is loaded only after the first form returns OK.
 * Any exception is logged and yields null, the same result as a cancel.
 */
using FormCustom.Cache;
using System.Collections.Generic;
using EntityCache.Business;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Serilog;

namespace AccountingUi.Products.Variation
{
    public class clsProductAttribute
    {
        public Guid AttributeGuid { get; set; }
        /// <summary>
        /// Starts null, and each chosen value name is appended with no separator, so picking "Red"
        /// and then "L" gives "RedL".
        /// </summary>
        public string Description { get; set; }
        public clsProductAttribute(Guid attGuid)
        {
            AttributeGuid = attGuid;
        }
        public static async Task<List<clsProductAttribute>?> ShowAttributesAsync(string contextGuid,Guid productGuid, Guid? depotGuid,
            CacheBaseForm owner, bool isMultiSelect = false)
        {
            try
            {
                frmProductAttributeSelect frmS = new frmProductAttributeSelect(contextGuid, productGuid, depotGuid,
                    isMultiSelect);
                // Any result other than OK skips the block and falls through to return null.
                if (await frmS.ShowAsync(owner) == DialogResult.OK)
                {
                    var productBusiness = await ProductBusiness.GetAsync(contextGuid, productGuid);
                    var attributeGuidList = await productBusiness.GetAttributeGuidListAsync();
                    var selectedAttributeGuidList = new List<clsProductAttribute>();
                    if (frmS?.SelectedGuidList?.Any() == true)
                    {
                        foreach (var guid in frmS.SelectedGuidList)
                        {
                            selectedAttributeGuidList.Add(new clsProductAttribute(guid));
                        }
                    }
                    // If the product has no attributes or nothing was selected, no value form
                    // opens and the selections come back with null descriptions.
                    if ((attributeGuidList?.Any() == true) && (selectedAttributeGuidList?.Any() == true))
                        foreach (var selectedAttributeGuid in selectedAttributeGuidList)
                        {
                            if ((selectedAttributeGuid?.AttributeGuid ?? Guid.Empty) != Guid.Empty)
                            {
                                // Relations are matched by comparing their ProductGuid with the
                                // selected guid, and an attribute already found among them is
                                // skipped below.
                                var relation =
                                    productBusiness.AttributeRelations?.Where(q =>
                                        q.ProductGuid == selectedAttributeGuid.AttributeGuid);
                                foreach (var attributeGuid in attributeGuidList)
                                {
                                    // More than one matching relation makes SingleOrDefault throw,
                                    // and the catch then turns the whole call into a null result.
                                    if (relation.SingleOrDefault(q => q.AttributeGuid == attributeGuid) != null)
                                        continue;
                                    frmProductAttributeValueSelect frmV =
                                        new frmProductAttributeValueSelect(contextGuid, attributeGuid);
                                    // A cancelled value form leaves the description unchanged, and
                                    // the loop moves on to the next attribute.
                                    if (await frmV.ShowAsync(owner) == DialogResult.OK)
                                    {
                                        selectedAttributeGuid.Description += frmV.CurrentValue.Name;
                                    }
                                }
                            }
                        }
                    return selectedAttributeGuidList;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message template.
                Log.Error(ex,"");
            }
            return null;

        }
    }
}
