/*
 * Copies a SarNakh-cashier relation into another object of the same type and sets the caller's
 * context on the copy. MapAsync does the work synchronously and returns an already completed task.
 * MapListAsync passes the sequence to MapperUtilities along with this mapper, the optional
 * destination list and the value 20.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global.Tasks;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.Global.Tasks
{
    public class SarNakhCashierRelationMapper : IItemAsyncMapper<SarNakhCashierRelationBusiness, SarNakhCashierRelationBusiness>
    {
        public static SarNakhCashierRelationMapper Instance { get; private set; } = new();

        public Task<SarNakhCashierRelationBusiness> MapAsync(string contextGuid, SarNakhCashierRelationBusiness source, SarNakhCashierRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result, even when a destination was passed in.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new SarNakhCashierRelationBusiness(contextGuid);
                }

                // The context is overwritten even on a reused destination, so the result always
                // carries the caller's context.
                destination.ContextGuid = contextGuid;
                destination.SarNakhGuid = source.SarNakhGuid;
                destination.CashierGuid = source.CashierGuid;

                return Task.FromResult(destination);
            }
            catch(Exception ex)
            {
                // The error is logged with an empty message and then rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<SarNakhCashierRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<SarNakhCashierRelationBusiness> source, List<SarNakhCashierRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<SarNakhCashierRelationBusiness, SarNakhCashierRelationBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
