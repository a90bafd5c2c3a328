/*
 * Copies one AdvTokensBusiness onto a supplied or newly created AdvTokensBusiness, stamps it with
 * the given context guid, and returns it through Task.FromResult without any awaiting.
 * MapListAsync delegates sequences to MapperUtilities.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class AdvTokensMapper : IItemAsyncMapper<AdvTokensBusiness, AdvTokensBusiness>
    {
        /// <summary>
        /// The class keeps no instance state, so this one shared instance serves all callers.
        /// </summary>
        public static AdvTokensMapper Instance { get; private set; } = new AdvTokensMapper();

        public Task<AdvTokensBusiness> MapAsync(string contextGuid, AdvTokensBusiness source, AdvTokensBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            #region [ Exception ]

            try
            {
                #endregion

                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination); // Process Has been Completed!
                }

                // When destination is left at its default null, a new object is built from the
                // context guid.
                destination = destination ?? new AdvTokensBusiness(contextGuid);

                // Assigned even on a reused destination, which may still hold another context
                // guid.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Number = source.Number;
                destination.Type = source.Type;
                destination.Token = source.Token;


                #region [ Exception ]


            }
            catch (Exception exp)
            {
                //ErrorException
                Serilog.Log.Error(exp, "");
                // MapAsync is not async, so this exception reaches the caller directly instead of
                // faulting the returned task.
                throw;
            }
            #endregion

            return Task.FromResult(destination);
        }


        public Task<List<AdvTokensBusiness>> MapListAsync(string contextGuid, IEnumerable<AdvTokensBusiness> source, List<AdvTokensBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync<AdvTokensBusiness, AdvTokensBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
