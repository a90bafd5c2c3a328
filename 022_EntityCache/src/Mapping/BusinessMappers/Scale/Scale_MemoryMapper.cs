/*
 * Duplicates a Scale_MemoryBusiness field by field, including its price and total figures, into a
 * target object that is either supplied or created, and sets that target's context GUID from the
 * caller. MapAsync handles one item. MapListAsync forwards whole sequences, with this mapper, to
 * MapperUtilities.MapListAsync. The static Instance is the one object both are used through.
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
    public class Scale_MemoryMapper : IItemAsyncMapper<Scale_MemoryBusiness, Scale_MemoryBusiness>
    {
        #region Singleton Property

        public static Scale_MemoryMapper Instance { get; private set; } = new Scale_MemoryMapper();

        #endregion Singleton Property
        public Task<Scale_MemoryBusiness> MapAsync(string contextGuid, Scale_MemoryBusiness source, Scale_MemoryBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    // When a destination is passed in, no new object is made: its properties are
                    // overwritten and the same reference is returned, so other holders of it see
                    // the change.
                    destination = new Scale_MemoryBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.ScaleGuid = source.ScaleGuid;
                destination.MyProperty = source.MyProperty;
                destination.ProductGuid = source.ProductGuid;
                destination.MemoryNumber = source.MemoryNumber;
                destination.MemoryName = source.MemoryName;
                destination.MemoryPrice = source.MemoryPrice;
                destination.Date = source.Date;
                destination.Taeed = source.Taeed;
                destination.Vazni = source.Vazni;
                // TotalQT and TotalPrice are copied as stored. They are not recomputed from
                // MemoryPrice or any quantity.
                destination.TotalQT = source.TotalQT;
                destination.TotalPrice = source.TotalPrice;
                destination.Description = source.Description;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// The helper takes source first and contextGuid second, the reverse of this method's
        /// parameter order.
        /// </summary>
        public Task<List<Scale_MemoryBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_MemoryBusiness> source, List<Scale_MemoryBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
