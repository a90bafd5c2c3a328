/*
 * Copies a customer-to-receipt relation into a CustomerReceiptRelationBusiness tied to a given
 * context, filling the caller's object or creating a new one. MapAsync copies the context and the
 * two keys, then returns the result as a completed task. MapListAsync passes the whole sequence,
 * the context and this mapper to MapperUtilities. The static Instance lets callers share one
 * mapper object.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Hotel;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Hotel
{
    public class CustomerReceiptRelationMapper : IItemAsyncMapper<CustomerReceiptRelationBusiness, CustomerReceiptRelationBusiness>

    {
       
       
        public Task<CustomerReceiptRelationBusiness> MapAsync(string contextGuid,
            CustomerReceiptRelationBusiness source, CustomerReceiptRelationBusiness destination = default, string tranName = "",
            CancellationToken token = default)
        {
            try
            {

                // A null source gives a null result. A destination the caller passed in is left
                // untouched and is not returned.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new CustomerReceiptRelationBusiness(contextGuid);

                }
                // This is set even on a reused destination, so the copy always belongs to the
                // requested context.
                destination.ContextGuid = contextGuid;

                destination.CustomerGuid=source.CustomerGuid;
                destination.ReceiptGuid=source.ReceiptGuid;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message, and `throw;` then rethrows it
                // with its original stack trace.
                Log.Error(ex, "");
                throw;
            }
        }

        

        public Task<List<CustomerReceiptRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerReceiptRelationBusiness> source,
            List<CustomerReceiptRelationBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }

        

        /// <summary>
        /// It is created once when the type is first used. The class has no instance fields, so
        /// every caller can share this one object.
        /// </summary>
        public static CustomerReceiptRelationMapper Instance { get; private set; } = new CustomerReceiptRelationMapper();
    }


}
