/*
 * Copies a customer-to-receipt link record, which carries only the customer and receipt
 * identifiers, into another instance of the same type under the caller's context. The item method
 * either fills a supplied destination in place or creates one bound to the context. The list
 * method passes this mapper to a shared list helper.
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
    public class CustomerReciptMapper : IItemAsyncMapper<CustomerReciptBusiness, CustomerReciptBusiness>
    {
        public static CustomerReciptMapper Instance { get; private set; } = new CustomerReciptMapper();

        public Task<CustomerReciptBusiness> MapAsync(string contextGuid, CustomerReciptBusiness source, CustomerReciptBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a null result even when a destination was passed in, and
                // that destination is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new CustomerReciptBusiness(contextGuid);

                // The caller's context replaces whatever context a reused destination held.
                destination.ContextGuid = contextGuid;    
                destination.CustomerGuid = source.CustomerGuid;
                destination.ReciptGuid =source.ReciptGuid;
                
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<CustomerReciptBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerReciptBusiness> source, List<CustomerReciptBusiness> destination = null, string tranName = "", CancellationToken token = default)
        => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
    }
}
