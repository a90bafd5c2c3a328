/*
 * Product entity that converts itself into a WebProduct. The unit and group names are looked up
 * through the services passed in, using VahedId and GroupId.
 */
using PacketParser.Entities;
using PacketParser.Scale.Entities;
using ScaleUi_CSharp.Services;
using Serilog;
using System;
using System.Threading.Tasks;

namespace ScaleUi_CSharp.Entities
{
    public class ScaleProduct : BaseScaleProduct
    {
        public async Task<WebProduct> WebProduct(ProductGroupService prdGroupService, ProductVahedService prdVahedService)
        {
            WebProduct ins = new WebProduct();
            try
            {
                ins.Id = Id;
                ins.Guid = Guid;
                ins.Name = Name;
                ins.Sell1 = PriceOriginal;

                // A lookup with no record (null value) yields an empty name instead of null. The
                // two lookups are awaited one after the other.
                ins.VahedName = (await prdVahedService.GetAsync(VahedId)).value?.Name ?? "";

                ins.GroupName = (await prdGroupService.GetAsync(GroupId)).value?.Name ?? "";

                ins.IdProduct = Code;
                ins.Status = St;
                ins.Description = Description;
            }
            catch (Exception ex)
            {
                // Errors are logged and the partly filled instance is still returned. For example,
                // if the group lookup throws, Id through VahedName are set, while GroupName,
                // IdProduct, Status and Description keep their defaults.
                Log.Error(ex, "");
            }
            return ins;
        }
    }
}
