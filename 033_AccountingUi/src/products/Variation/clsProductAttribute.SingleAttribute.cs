/*
 * Lets the user pick a product variation, then fill in values for the product attributes that
 * variation has no relation for. ShowAttributeAsync opens a selection dialog and loads the full
 * product. For each of the product's attribute guids that the selected variation lacks, it opens a
 * value dialog and appends the chosen value's name to Description. It returns null on cancel or on
 * any exception.
 */
using DevComponents.DotNetBar.Controls;
using FormCustom.Cache;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.Variation
{
    public class clsProductAttribute
    {


        public Guid AttributeGuid { get; set; }
        public string  Description { get; set; }

        public static async Task<clsProductAttribute> ShowAttributeAsync(string contextGuid, Guid productGuid, CacheBaseForm owner)
        {
            try
            {
                var frmVariation = new frmProductAttributeSelect(contextGuid, productGuid);
                // Cancelling here returns before the product is loaded.
                if (await frmVariation.ShowAsync(owner) != DialogResult.OK)
                {
                    return null;
                }
                var fullProduct = await EntityCache.Business.ProductBusiness.GetAsync(contextGuid, productGuid);
                var allAttributeGuidList = await fullProduct.GetAttributeGuidListAsync();
                var result = new clsProductAttribute
                {
                    AttributeGuid = frmVariation.SelectedGuid,
                };

                // With no attributes, only AttributeGuid is set and Description stays null.
                if (allAttributeGuidList == null || !allAttributeGuidList.Any())
                {
                    return result;
                }

                var detailAttributes = fullProduct.AttributeRelations?.Where(q => q.ProductGuid == frmVariation.SelectedGuid);
                foreach (var attributeGuid in allAttributeGuidList)
                {
                    // SingleOrDefault throws if two relations of the variation share this
                    // attribute guid; the catch then makes the whole call return null.
                    if (detailAttributes.SingleOrDefault(q => q.AttributeGuid == attributeGuid) == null)
                    {
                        var frmAttributeValue = new frmProductAttributeValueSelect(contextGuid, attributeGuid);
                        if (await frmAttributeValue.ShowAsync(owner) == DialogResult.OK)
                        {
                            // Names are joined with no separator, so "Red" then "XL" gives
                            // "RedXL". A cancelled value dialog adds nothing.
                            result.Description += frmAttributeValue.CurrentValue.Name;
                        }
                    }
                }
                return result;
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return null;
            }
        }

    }
}
