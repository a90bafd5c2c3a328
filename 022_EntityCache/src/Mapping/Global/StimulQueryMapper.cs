/*
 * Copies the known fields of one StimulQueryBusiness onto another, reusing a supplied destination
 * or constructing one with the caller's context. All copying happens synchronously before
 * Task.FromResult wraps the result, so a failure is thrown from the call itself, after being
 * logged. The list method hands the sequence to a MapListAsync extension, passing this mapper for
 * the items. The class keeps no state, so the static Instance can be shared.
 */
using EntityCache.Business.Global;
using PacketParser.Entities.Global;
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
        #region  -- Instances --

        /// <summary>
        /// Shared instance; the setter is private, so only this class can replace it.
        /// </summary>
        public static StimulQueryMapper Instance { get; private set; } = new StimulQueryMapper();

        #endregion

        #region  -- Mapping --

        public Task<StimulQueryBusiness> MapAsync(string contextGuid, StimulQueryBusiness source, StimulQueryBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Null in gives null out; any destination supplied is neither changed nor
                // returned.
                if (source == null) //source == null
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new StimulQueryBusiness(contextGuid);
                }

                // Only the listed properties are written; anything else on a reused destination
                // stays as it was.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;                
                destination.RefrencedId = source.RefrencedId;
                destination.Order = source.Order;
                destination.Date= source.Date;
                destination.Id = source.Id;
                // The caller's context replaces whatever context a reused destination held.
                destination.ContextGuid = contextGuid;
                
            }
            catch (Exception ex)
            {
                // Logged with an empty message, then rethrown as is.
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<StimulQueryBusiness>> MapListAsync(string contextGuid, IEnumerable<StimulQueryBusiness> source, List<StimulQueryBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Extension-method form: the source sequence is the receiver, and this mapper serves
            // as the item mapper.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        #endregion

    }
}
