/*
 * Copies a receipt header into another instance of the same type. The copied fields are its own
 * identifier, the linked customer, order and presenter identifiers, number, description, discount,
 * people count and date, plus status and modification stamp. The item method completes
 * synchronously and returns an already-finished task. The list method passes this mapper to a
 * shared list helper.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Mapping;
using System.Threading;
using EntityCache.Business.Accounting.Hotel;
using PacketParser.Entities;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Hotel
{
    public class ReciptMapper : IItemAsyncMapper<ReciptBusiness, ReciptBusiness>
    {
        public static ReciptMapper Instance { get; private set; } = new ReciptMapper();

        public Task<ReciptBusiness> MapAsync(string contextGuid, ReciptBusiness source, ReciptBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // No destination is created or altered for a null source; the result is null.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new destination is constructed with the context. The context is still set
                // again below, so a reused destination is rebound to the caller's context too.
                if (destination == null)
                    destination = new ReciptBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.CustomerGuid = source.CustomerGuid;
                destination.OrderGuid = source.OrderGuid;
                destination.PresenterGuid = source.PresenterGuid;              
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Number = source.Number;
                destination.Description = source.Description;
                destination.Discount = source.Discount;
                destination.PepolCount = source.PepolCount;
                destination.DateM = source.DateM;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<ReciptBusiness>> MapListAsync(string contextGuid, IEnumerable<ReciptBusiness> source, List<ReciptBusiness> destination = null, string tranName = "", CancellationToken token = default)
        => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
    }
}
