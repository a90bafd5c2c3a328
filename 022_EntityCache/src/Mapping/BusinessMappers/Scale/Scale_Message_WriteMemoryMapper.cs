/*
 * Copies a Scale_Message_WriteMemoryBusiness into a supplied or new object tagged with the
 * caller's context GUID. The copy carries over the product data, the memory number, the four
 * Parametr fields and the retry fields (NextTry, TryCount, MaxTryCount). MapAsync does the
 * single-item copy, and MapListAsync passes sequences and this mapper to
 * MapperUtilities.MapListAsync. Both are used through the static Instance.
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
    public class Scale_Message_WriteMemoryMapper : IItemAsyncMapper<Scale_Message_WriteMemoryBusiness, Scale_Message_WriteMemoryBusiness>
    {

        #region Singleton Property

        public static Scale_Message_WriteMemoryMapper Instance { get; private set; } = new Scale_Message_WriteMemoryMapper();

        #endregion Singleton Property
        /// <summary>
        /// Completes synchronously: the returned task is already finished, and a failure is thrown
        /// from the call itself.
        /// </summary>
        public Task<Scale_Message_WriteMemoryBusiness> MapAsync(string contextGuid, Scale_Message_WriteMemoryBusiness source, Scale_Message_WriteMemoryBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    // A created destination gets contextGuid both from its constructor and from
                    // the final assignment.
                    destination = new Scale_Message_WriteMemoryBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.ScaleGuid = source.ScaleGuid;
                destination.Code = source.Code;
                destination.Barcode = source.Barcode;
                destination.Name = source.Name;
                destination.UnitPrice = source.UnitPrice;
                destination.DateM = source.DateM;

                destination.Expiredate = source.Expiredate;
                destination.ST = source.ST;
                destination.Vazni = source.Vazni;
                // The retry fields are copied as they stand, so a source with TryCount 2 and
                // MaxTryCount 5 gives a copy with 2 and 5. Nothing here resets or increments them.
                destination.NextTry = source.NextTry;
                destination.TryCount = source.TryCount;
                destination.MaxTryCount = source.MaxTryCount;
                destination.Parametr1 = source.Parametr1;
                destination.Parametr2 = source.Parametr2;
                destination.Parametr3 = source.Parametr3;
                destination.Parametr4 = source.Parametr4;
                destination.MemoryNumber = source.MemoryNumber;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<Scale_Message_WriteMemoryBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_Message_WriteMemoryBusiness> source, List<Scale_Message_WriteMemoryBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // Delegates the whole sequence. The helper's argument order puts source before
            // contextGuid.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
