/*
 * Copies a receipt line into another instance of the same type: stay dates, nightly and extra
 * prices, and tax, Avarez, discount and penalty amounts with their percentages. Unlike the plain
 * field copies, the item method is truly asynchronous. It awaits a room lookup on the destination
 * before it copies the remaining fields. The list method passes this mapper to a shared list
 * helper.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Mapping;
using EntityCache.Entities;
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Models.Accounting.Order;
using PacketParser.Entities;
using EntityCache.Business.Accounting.Hotel;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Hotel
{
    public class ReciptDetalMapper : IItemAsyncMapper<ReciptDetalBusiness, ReciptDetalBusiness>
    {
        public static ReciptDetalMapper Instance { get; private set; } = new ReciptDetalMapper();

        /// <summary>
        /// The method is declared async because of the awaited room setter; a null source still
        /// completes with null without awaiting anything.
        /// </summary>
        public async Task<ReciptDetalBusiness> MapAsync(string contextGuid, ReciptDetalBusiness source, ReciptDetalBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                    destination = new ReciptDetalBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                // Guid is assigned before the room call, so the destination's identity is already
                // in place when the room setter runs. That setter is given the source's Guid and
                // the transaction name.
                destination.Guid = source.Guid;
                await destination.SetRoomGuidAsync(source.Guid,tranName);
                destination.MasterGuid = source.MasterGuid;                
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.StartDate = source.StartDate;
                destination.EndDate = source.EndDate;
                destination.Tax = source.Tax;
                destination.TaxPercent = source.TaxPercent;
                destination.Avarez = source.Avarez;
                destination.AvarezPercent = source.AvarezPercent;
                destination.ExtraCount = source.ExtraCount;
                destination.ExtraPrice = source.ExtraPrice;
                destination.Discount = source.Discount;
                destination.DiscountPercent = source.DiscountPercent;
                destination.PricePerNight = source.PricePerNight;
                destination.Penalty = source.Penalty;

            }
            catch (Exception ex)
            {
                // Failures are logged and then rethrown, including failures from the room lookup.
                Serilog.Log.Error(ex, "");
                throw;
            }

            return destination;
        }

        public Task<List<ReciptDetalBusiness>> MapListAsync(string contextGuid, IEnumerable<ReciptDetalBusiness> source, List<ReciptDetalBusiness> destination = null, string tranName = "", CancellationToken token = default)
        => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
    }
}
