/*
 * Copies every listed property of one Scale_MemBusiness onto another, building a new target when
 * none is given, and stamps the result with the caller's context GUID. MapAsync does the
 * per-object work. MapListAsync passes sequences, with this mapper, to
 * MapperUtilities.MapListAsync. Callers reach both through the single shared Instance.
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
    public class Scale_MemMapper : IItemAsyncMapper<Scale_MemBusiness, Scale_MemBusiness>
    {
        #region Singleton Property

        /// <summary>
        /// Created once with the type. The class holds no instance fields, so one object serves
        /// every caller.
        /// </summary>
        public static Scale_MemMapper Instance { get; private set; } = new Scale_MemMapper();

        #endregion Singleton Property
        public Task<Scale_MemBusiness> MapAsync(string contextGuid, Scale_MemBusiness source, Scale_MemBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                // A null source gives a completed task with a null result. Any destination passed
                // in is neither changed nor returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new Scale_MemBusiness(contextGuid);
                }
                destination.ScaleGuid = source.ScaleGuid;
                destination.ProductGuid = source.ProductGuid;
                destination.MemoryNumber = source.MemoryNumber;
                destination.Date = source.Date;
                destination.ISSaved = source.ISSaved;
                destination.PriceOnScale = source.PriceOnScale;
                destination.CodeOnScale = source.CodeOnScale;
                destination.NameScale = source.NameScale;
                destination.BarCode = source.BarCode;
                destination.Name = source.Name;
                destination.Price = source.Price;
                destination.Vazni = source.Vazni;
                destination.Guid = source.Guid;
                // Comes from the parameter, never from the source: mapping a source whose
                // ContextGuid is A with contextGuid B yields B.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<Scale_MemBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_MemBusiness> source, List<Scale_MemBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
