/*
 * Copies a Scale_Message_ReadSaleBusiness, including its Priority and Count, onto a given or newly
 * built object and marks it with the caller's context GUID. Instance is the one shared mapper.
 * MapAsync maps a single message, and MapListAsync delegates a sequence to
 * MapperUtilities.MapListAsync along with this mapper.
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
    public class Scale_Message_ReadSaleMapper : IItemAsyncMapper<Scale_Message_ReadSaleBusiness, Scale_Message_ReadSaleBusiness>
    {
        #region Singleton Property

        public static Scale_Message_ReadSaleMapper Instance { get; private set; } = new Scale_Message_ReadSaleMapper();

        #endregion Singleton Property
        public Task<Scale_Message_ReadSaleBusiness> MapAsync(string contextGuid, Scale_Message_ReadSaleBusiness source, Scale_Message_ReadSaleBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    // Returns at once with a null result, so no destination is created or touched
                    // for a null source.
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new Scale_Message_ReadSaleBusiness(contextGuid);
                }
                destination.ScaleGuid = source.ScaleGuid;
                destination.MemoryGuid = source.MemoryGuid;
                destination.Count = source.Count;
                destination.DateM = source.DateM;
                destination.Priority = source.Priority;
                destination.Guid = source.Guid;
                // Always taken from the argument: a destination built for context A and mapped
                // with B ends up with B.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                // The exception is logged and rethrown unchanged, so callers still see the
                // failure.
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<Scale_Message_ReadSaleBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_Message_ReadSaleBusiness> source, List<Scale_Message_ReadSaleBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
