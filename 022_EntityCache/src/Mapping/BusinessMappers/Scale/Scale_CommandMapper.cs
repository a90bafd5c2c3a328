/*
 * Copies a Scale_CommandBusiness, with its DateM and DateSH values, Command, Sender, ScaleGuid and
 * Guid, into a new or caller-supplied instance and sets ContextGuid from the caller's contextGuid.
 * MapAsync copies one item into a completed task. MapListAsync delegates a sequence to
 * MapperUtilities.MapListAsync with this mapper.
 */
using EntityCache.Business.Scale;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Scale
{
    public class Scale_CommandMapper : PacketParser.Mapping.IItemAsyncMapper<Scale_CommandBusiness, Scale_CommandBusiness>
    {
        public static Scale_CommandMapper Instance { get; private set; } = new Scale_CommandMapper();
        public Task<Scale_CommandBusiness> MapAsync(string contextGuid, Scale_CommandBusiness source, Scale_CommandBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {

                if (source == null) { destination = null; return Task.FromResult(destination); }
                // A supplied destination is overwritten field by field and returned. A missing one
                // is created with contextGuid.
                if (destination == null) { destination = new Scale_CommandBusiness(contextGuid); }
                destination.DateM = source.DateM;
                destination.DateSH = source.DateSH;
                destination.Command = source.Command;
                destination.Sender = source.Sender;
                destination.ScaleGuid = source.ScaleGuid;
                destination.Guid = source.Guid;
                // ContextGuid always comes from the argument, not from source. A command mapped
                // into another context therefore carries the new context while keeping the
                // source's Guid.
                destination.ContextGuid = contextGuid;

            }
            catch (Exception ex)
            { Log.Error(ex, ""); throw; }
            return Task.FromResult(destination);
        }
        public Task<List<Scale_CommandBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_CommandBusiness> source, List<Scale_CommandBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }

}
