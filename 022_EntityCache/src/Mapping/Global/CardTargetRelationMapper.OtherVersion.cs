/*
 * Copies the card and target GUIDs from one CardTargetRelationBusiness into another and stamps the
 * caller's context GUID on the result. MapAsync does the work synchronously and returns a
 * completed task. MapListAsync passes a whole sequence to MapperUtilities.MapListAsync, with this
 * mapper as the per-item worker.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global;
using EntityCache.Entities;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.Global
{
    public class CardTargetRelationMapper : IItemAsyncMapper<CardTargetRelationBusiness, CardTargetRelationBusiness>
    {
        /// <summary>
        /// The private setter means outside code cannot replace the shared instance.
        /// </summary>
        public static CardTargetRelationMapper Instance { get; private set; } = new CardTargetRelationMapper();

        public Task<CardTargetRelationBusiness> MapAsync(string contextGuid,
            CardTargetRelationBusiness source,
            CardTargetRelationBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null. Any destination the caller
                // passed is left as it was.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A destination that is passed in is updated in place and returned as the same
                // object. Its ContextGuid is overwritten even then.
                if (destination == null)
                    destination = new CardTargetRelationBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.CardGuid = source.CardGuid;
                destination.TargetGuid = source.TargetGuid;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // The error is logged first, then the bare throw rethrows it with its original
                // stack trace.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        public Task<List<CardTargetRelationBusiness>> MapListAsync(string contextGuid,
            IEnumerable<CardTargetRelationBusiness> source,
            List<CardTargetRelationBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,
              20);
        }
    }
}
