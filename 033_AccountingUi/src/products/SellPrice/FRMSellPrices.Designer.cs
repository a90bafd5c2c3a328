using System;
using System.Linq;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Products.SellPrice
{
    public partial class FRMSellPrices : FormCustom.Cache.CacheBaseForm
    {
        private async void LoadSelectedGroups()
        {
            try
            {
                var current = (PrdGroupBusiness)prdGroupBusinessBindingSource.Current;
                if ((current?.Guid ?? Guid.Empty) == Guid.Empty)
                {
                    var groups = await PrdGroupBusiness.GetAllAsync(ContextGuid,
                        new ProductGroupFilter { System = system, LoadJustParents = false }, default, "");
                    _groups = groups?.Select(p => p.Guid).ToList();
                }
                else
                {
                    var groups = await current.GetGroupAndChildsAsync(EnSystem.Accounting, default);
                    _groups = groups?.Select(p => p.Guid).ToList();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
