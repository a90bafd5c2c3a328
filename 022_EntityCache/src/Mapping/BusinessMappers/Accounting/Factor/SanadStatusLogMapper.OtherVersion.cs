/*
 * Copies a sanad status log business object into another one, or into a new one bound to
 * contextGuid, field by field, and returns it in a completed task. A list overload and a shared
 * Instance sit beside it.
 */
using EntityCache.Business.Accounting.Factor;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Factor
{
    public class SanadStatusLogMapper : IItemAsyncMapper<SanadStatusLogBusiness, SanadStatusLogBusiness>
                                           
    { 
        /// <summary>
        /// When destination is null, a new one is created here. A null source returns
        /// null.
        /// </summary>
        public Task<SanadStatusLogBusiness> MapAsync(string contextGuid, SanadStatusLogBusiness source, SanadStatusLogBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // Unlike the cheque mappers, an exception here is logged but not rethrown, and the
            // return statement after the block then hands back the destination as it stood when
            // the failure happened.
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A new object gets contextGuid only through its constructor; a passed destination
                // keeps its own ContextGuid, since no line here assigns it.
                destination ??= new SanadStatusLogBusiness(contextGuid);
                destination.Guid = source.Guid;
destination.AsGuid = source.AsGuid;
destination.CashierGuid = source.CashierGuid;
destination.AsType = source.AsType;
destination.NewStatus = source.NewStatus;
destination.DateM = source.DateM;
destination.Ordinal = source.Ordinal;
            }
            catch (Exception e)  
            {
                Log.Error(e, "");
            }
            return Task.FromResult(destination);
        }

        public Task<List<SanadStatusLogBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadStatusLogBusiness> source, List<SanadStatusLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);

        /// <summary>
        /// Shared instance; the class has no fields, so reusing it is stateless.
        /// </summary>
        public static SanadStatusLogMapper Instance { get; private set; } = new();
    }
}
