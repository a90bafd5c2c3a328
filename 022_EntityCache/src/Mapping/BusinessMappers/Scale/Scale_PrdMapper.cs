/*
 * Copies a Scale_PRDBusiness onto a given or newly built object, which then takes the caller's
 * context GUID. The copy includes its memory number, name and price, Vazni, totals, and its
 * product and own GUIDs. The mapper is used through the static Instance. MapAsync handles one
 * object, and MapListAsync passes sequences with this mapper to MapperUtilities.MapListAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Scale;
using PacketParser.Mapping;
using Serilog;
namespace EntityCache.Mapping.BusinessMappers.Scale
{
    public class Scale_PRDMapper : IItemAsyncMapper<Scale_PRDBusiness, Scale_PRDBusiness>
    {
        #region Singleton Property

        public static Scale_PRDMapper Instance { get; private set; } = new Scale_PRDMapper();

        #endregion Singleton Property
        public Task<Scale_PRDBusiness> MapAsync(string contextGuid, Scale_PRDBusiness source, Scale_PRDBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // Only reached when no destination was given. Otherwise the passed object is
                    // changed in place and returned.
                    destination = new Scale_PRDBusiness(contextGuid);
                }
                destination.MemoryNumber = source.MemoryNumber;
                destination.MemoryName = source.MemoryName;
                destination.MemoryPrice = source.MemoryPrice;
                destination.Vazni = source.Vazni;
                destination.TotalQT = source.TotalQT;
                // The totals are copied from the source, not derived from MemoryPrice and TotalQT.
                destination.TotalPrice = source.TotalPrice;
                destination.ProductGuid = source.ProductGuid;
                destination.Guid = source.Guid;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Rethrown after logging, so callers still see the failure with its original stack
                // trace.
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<Scale_PRDBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_PRDBusiness> source, List<Scale_PRDBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
