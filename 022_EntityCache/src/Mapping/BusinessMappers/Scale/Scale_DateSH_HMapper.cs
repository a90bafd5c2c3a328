/*
 * Copies a Scale_DateSH_HBusiness, with its FactorNumber, UpdateDate, BatchGuid, ScaleGuid and
 * Guid, into a new or caller-supplied instance stamped with contextGuid. MapAsync handles one item
 * and returns a completed task. MapListAsync passes a sequence with this mapper to
 * MapperUtilities.MapListAsync.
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
    public class Scale_DateSH_HMapper : PacketParser.Mapping.IItemAsyncMapper<Scale_DateSH_HBusiness, Scale_DateSH_HBusiness>
    {
        public static Scale_DateSH_HMapper Instance { get; private set; } = new Scale_DateSH_HMapper();
        public Task<Scale_DateSH_HBusiness> MapAsync(string contextGuid, Scale_DateSH_HBusiness source, Scale_DateSH_HBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {

                // A null source returns null without touching or creating a destination.
                if (source == null) { destination = null; return Task.FromResult(destination); }
                if (destination == null) { destination = new Scale_DateSH_HBusiness(contextGuid); }
                destination.FactorNumber = source.FactorNumber;
                destination.UpdateDate = source.UpdateDate;
                destination.BatchGuid = source.BatchGuid;
                destination.ScaleGuid = source.ScaleGuid;
                // The Guid is copied, not regenerated, so source and destination stand for the
                // same record and can be matched by Guid.
                destination.Guid = source.Guid;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            { Log.Error(ex, ""); throw; }
            return Task.FromResult(destination);
        }
        public Task<List<Scale_DateSH_HBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_DateSH_HBusiness> source, List<Scale_DateSH_HBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
