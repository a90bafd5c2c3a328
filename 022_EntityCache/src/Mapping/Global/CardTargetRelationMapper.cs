/*
 * Copies a card-to-target link, the pair CardGuid and TargetGuid, from one
 * CardTargetRelationBusiness to another: either into a destination the caller passes or into a new
 * one built with the context. The list form hands the sequence and this instance to
 * MapperUtilities.MapListAsync. Callers share the static Instance, and the class keeps no fields.
 */
using EntityCache.Business.Global;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global
{
    public class CardTargetRelationMapper : IItemAsyncMapper<CardTargetRelationBusiness, CardTargetRelationBusiness>
    {
        public static CardTargetRelationMapper Instance { get; private set; } = new CardTargetRelationMapper();

        public Task<CardTargetRelationBusiness> MapAsync(string contextGuid, CardTargetRelationBusiness source, CardTargetRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination is null)
                {
                    destination = new CardTargetRelationBusiness(contextGuid);
                }

                // ContextGuid is taken from the argument before the two links are copied, so a
                // reused destination moves into the caller's context even if it came from another.
                // A null source returns a completed task whose result is null.
                destination.ContextGuid = contextGuid;
                destination.CardGuid = source.CardGuid;
                destination.TargetGuid = source.TargetGuid;

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Passes the sequence, context, this mapper, destination and tranName along with a fixed
        /// 20; token is not forwarded.
        /// </summary>
        public Task<List<CardTargetRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<CardTargetRelationBusiness> source, List<CardTargetRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(
                source
                , contextGuid
                , this
                , destination
                , tranName
                , 20);
        }
    }
}
