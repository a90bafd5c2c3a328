/*
 * Copies a Scale_MemoryHistoryBusiness record, either into a fresh object or over an existing one,
 * and tags the result with the calling context's GUID. Single objects go through MapAsync.
 * MapListAsync hands this mapper and its arguments to MapperUtilities.MapListAsync. Callers reach
 * both through the static Instance.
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
    public class Scale_MemoryHistoryMapper : IItemAsyncMapper<Scale_MemoryHistoryBusiness, Scale_MemoryHistoryBusiness>
    {
        #region Singleton Property

        public static Scale_MemoryHistoryMapper Instance { get; private set; } = new Scale_MemoryHistoryMapper();

        #endregion Singleton Property
        /// <summary>
        /// This is not an async method: it returns Task.FromResult, so an exception from the copy
        /// is thrown straight to the caller instead of being stored in a faulted task.
        /// </summary>
        public Task<Scale_MemoryHistoryBusiness> MapAsync(string contextGuid, Scale_MemoryHistoryBusiness source, Scale_MemoryHistoryBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    // The constructor already receives contextGuid. The ContextGuid assignment at
                    // the end still matters when an existing destination is reused.
                    destination = new Scale_MemoryHistoryBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.ScaleGuid = source.ScaleGuid;
                destination.Date = source.Date;
                destination.ScaleName = source.ScaleName;
                destination.ProductCode = source.ProductCode;
                destination.BarCode = source.BarCode;
                destination.ProductName = source.ProductName;
                destination.MemoryNumber = source.MemoryNumber;
                destination.Vazni = source.Vazni;
                destination.UnitPrice = source.UnitPrice;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                // Logged through the static Serilog logger, then rethrown with throw; so the
                // original stack trace is kept.
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<Scale_MemoryHistoryBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_MemoryHistoryBusiness> source, List<Scale_MemoryHistoryBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
