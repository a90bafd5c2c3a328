/*
 * Turns a ProductBusiness into a WebProductSnift. It copies Guid, IdProduct as Code, Name and
 * Sell1 as Price, and fetches the group name and unit name through two awaited calls on the
 * product. Unlike the other mappers shown, MapAsync is declared async. The lookups receive token
 * and tranName, and any exception is logged and rethrown into the returned task. MapListAsync
 * forwards a sequence with this mapper to MapperUtilities.MapListAsync.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Entities.Snifts;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace EntityCache.Mapping.BusinessMappers.Snift
{
    public class ProductSniftMapper : PacketParser.Mapping.IItemAsyncMapper<ProductBusiness, WebProductSnift>
    {
        public static ProductSniftMapper Instance { get; private set; } = new ProductSniftMapper();
        public async Task<WebProductSnift> MapAsync(string contextGuid, ProductBusiness source, WebProductSnift destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {

                // In this async method, returning null completes the task with null, and a
                // supplied destination is left as it was.
                if (source == null) { destination = null; return destination; }
                if (destination == null) { destination = new WebProductSnift(); }
                destination.Guid = source.Guid;
                destination.Code = source.IdProduct;
                destination.Name = source.Name;
                // The group name is requested for EnSystem.General. The two lookups run one after
                // the other, so the unit lookup starts only after the group name has arrived.
                destination.GroupName = await source.GetGroupNameAsync(EnSystem.General, token, tranName);
                destination.VahedName = (await source.GetVahedAsync(token, tranName)).Name;
                // Price is taken from Sell1, with no conversion.
                destination.Price = source.Sell1;

            }
            catch (Exception ex)
            { Log.Error(ex, ""); throw; }
            return destination;
        }
        public Task<List<WebProductSnift>> MapListAsync(string contextGuid, IEnumerable<ProductBusiness> source, List<WebProductSnift> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
