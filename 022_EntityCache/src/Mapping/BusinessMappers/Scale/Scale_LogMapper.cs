/*
 * Copies a Scale_LogBusiness, with its DateM, Guid and Description, into a new or caller-supplied
 * instance and sets its ContextGuid to the given contextGuid. MapAsync maps one item into a
 * completed task. MapListAsync sends a sequence with this mapper to MapperUtilities.MapListAsync.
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
    public class Scale_LogMapper : PacketParser.Mapping.IItemAsyncMapper<Scale_LogBusiness, Scale_LogBusiness>
    {
        public static Scale_LogMapper Instance { get; private set; } = new Scale_LogMapper();
        public Task<Scale_LogBusiness> MapAsync(string contextGuid, Scale_LogBusiness source, Scale_LogBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                // A null source returns null, and a supplied destination keeps its old values.
                if (source == null) { destination = null; return Task.FromResult(destination); }
                if (destination == null) { destination = new Scale_LogBusiness(contextGuid); }
                destination.DateM = source.DateM;
                destination.Guid = source.Guid;
                destination.Description = source.Description;
                // ContextGuid is taken from the argument, not from source, so a log entry copied
                // into another context is rebound to that context.
                destination.ContextGuid = contextGuid;

            }
            catch (Exception ex)
            { Log.Error(ex, ""); throw; }
            return Task.FromResult(destination);
        }
        public Task<List<Scale_LogBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_LogBusiness> source, List<Scale_LogBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }

}
