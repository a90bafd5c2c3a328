/*
 * Turns an OrderDetailBusiness line into a WebOrderSnifts summary of the last purchase. The
 * summary holds the master order's date plus the line's price and its tax, avarez and discount
 * percents. MapAsync builds or fills one summary. MapListAsync converts a sequence through
 * MapperUtilities.MapListAsync with this mapper.
 */
using PacketParser.Entities.Snifts;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace EntityCache.Mapping.BusinessMappers.Snift
{
    public class OrderSniftMapper : PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.OrderDetailBusiness, WebOrderSnifts>
    {
        public static OrderSniftMapper Instance { get; private set; } = new OrderSniftMapper();
        public Task<WebOrderSnifts> MapAsync(string contextGuid, EntityCache.Business.OrderDetailBusiness source, WebOrderSnifts destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {

                if (source == null) { destination = null; return Task.FromResult(destination); }
                // The destination type takes no context argument, and no context is stored on it.
                if (destination == null) { destination = new WebOrderSnifts(); }
                // Because of the null-conditional call, an order line without a MasterOrder yields
                // a null LastOrderDate instead of throwing. GetDate runs only when MasterOrder is
                // set.
                destination.LastOrderDate = source.MasterOrder?.GetDate();
                // Price and the percent fields are copied as stored on the line, with no
                // arithmetic applied.
                destination.LastBuyPrice = source.Price;
                destination.LastBuyTaxPercent = source.TaxPercent;
                destination.LastBuyAvarezPercent = source.AvarezPercent;
                destination.LastBuyDiscountPercent = source.DiscountPercent;

            }
            catch (Exception ex)
            { Log.Error(ex, ""); throw; }
            return Task.FromResult(destination);
        }
        public Task<List<WebOrderSnifts>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.OrderDetailBusiness> source, List<WebOrderSnifts> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
