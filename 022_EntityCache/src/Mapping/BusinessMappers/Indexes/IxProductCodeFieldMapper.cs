using EntityCache.Business;
using EntityCache.Entities.Indexes;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Indexes
{
    public class IxProductCodeFieldMapper : IxBaseMapper, IItemAsyncMapper<IndexEntityBusiness, IxProductCodeField>
    {
        public static IxProductCodeFieldMapper Instance { get; private set; } = new IxProductCodeFieldMapper();

        /// <summary>
        /// Null source returns null; otherwise the given or newly made entity receives EntityGuid
        /// and WordId and keeps everything else.
        /// </summary>
        public async Task<IxProductCodeField> MapAsync(string contextGuid, IndexEntityBusiness source, IxProductCodeField destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = new IxProductCodeField();
                }
                destination.EntityGuid = source.EntityGuid;
                destination.WordId = source.WordId;
            }
            catch (Exception ex)
            {
                // Errors end up in the log only, and the destination is returned in whatever state
                // it reached.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

        /// <summary>
        /// Every item in source passes through MapAsync above by way of MapperUtilities, which also
        /// receives the optional destination list.
        /// </summary>
        public async Task<List<IxProductCodeField>> MapListAsync(string contextGuid, IEnumerable<IndexEntityBusiness> source, List<IxProductCodeField> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName).ConfigureAwait(false);
        }
    }
}
