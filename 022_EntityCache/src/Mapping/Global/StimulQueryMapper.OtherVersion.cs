/*
 * Copies every StimulQueryBusiness field the mapper knows onto a second StimulQueryBusiness,
 * either one the caller supplies or a new one built for the given context. Lists go to
 * MapperUtilities, which is given this mapper as its per-item mapper. MapAsync does all its work
 * before returning an already completed task, so an exception surfaces at the call itself rather
 * than when the task is awaited. The class has no fields of its own, so Instance and any newly
 * constructed mapper behave the same way.
 */
using EntityCache.Business.Global;
using PacketParser.CrossCutting;
using PacketParser.CrossInformation.Hubs;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global
{
    public class StimulQueryMapper : IItemAsyncMapper<StimulQueryBusiness, StimulQueryBusiness>
    {
        #region Singletone
        /// <summary>
        /// Shared instance; the private setter keeps other code from replacing it, though the
        /// public constructor still allows extra copies.
        /// </summary>
        public static StimulQueryMapper Instance { get; private set; } = new StimulQueryMapper();
        public StimulQueryMapper()
        {
        }
        #endregion
        public Task<StimulQueryBusiness> MapAsync(string contextGuid, StimulQueryBusiness source, StimulQueryBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {

            try
            {
                // A null source gives a completed task holding null; a destination passed in is
                // left untouched and is not returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // The context is handed to the constructor only when no destination was
                    // supplied.
                    destination = new StimulQueryBusiness(contextGuid);
                }

                // A supplied destination is reused, so any property not assigned below keeps its
                // earlier value.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.RefrencedId = source.RefrencedId;
                destination.Order = source.Order;
                destination.Date = source.Date;
                destination.Id = source.Id;
                destination.SecondKey = source.SecondKey;
                // ContextGuid is always overwritten with the caller's context, even on a reused
                // destination.
                destination.ContextGuid = contextGuid;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // The error is logged with an empty message and rethrown unchanged, so callers
                // still see the original exception.
                Log.Error(ex, string.Empty);
                throw;
            }

        }

        public Task<List<StimulQueryBusiness>> MapListAsync(string contextGuid, IEnumerable<StimulQueryBusiness> source, List<StimulQueryBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // The source, context, this mapper, any destination list and the transaction name go
            // to MapperUtilities.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
