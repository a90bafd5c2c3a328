/*
 * Copies a FullTextWordBusiness, meaning its Id and Word, onto a supplied or new object bound to
 * the given context. MapListAsync maps a sequence by passing it to MapperUtilities along with the
 * shared Instance, so that MapAsync handles each item.
 */
using EntityCache.Business.Indexes;
using PacketParser;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Indexes
{
    internal class FullTextWordMapper : IItemAsyncMapper<FullTextWordBusiness, FullTextWordBusiness>
    {
        /// <summary>
        /// Built once at type initialization; the mapper has no fields, so one instance serves
        /// every caller.
        /// </summary>
        public static FullTextWordMapper Instance { private set; get; } = new FullTextWordMapper();
        public Task<FullTextWordBusiness> MapAsync(string contextGuid, FullTextWordBusiness source,
            FullTextWordBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns a completed task holding null and ignores any destination
                // passed in.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new FullTextWordBusiness(contextGuid);
                }
                // ContextGuid is set even on a supplied destination, so a reused object is moved
                // to the caller's context before Id and Word are overwritten.
                destination.ContextGuid = contextGuid;
                destination.Id = source.Id;
                destination.Word = source.Word;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<FullTextWordBusiness>> MapListAsync(string contextGuid, IEnumerable<FullTextWordBusiness> source,
            List<FullTextWordBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
