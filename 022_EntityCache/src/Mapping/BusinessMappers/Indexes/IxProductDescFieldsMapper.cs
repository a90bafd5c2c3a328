/*
 * Maps IndexEntityBusiness entries to IxProductDescField entities, one at a time or as a list,
 * carrying only EntityGuid and WordId across. The list form gives MapperUtilities this mapper to
 * convert each element, and one static Instance is shared by callers.
 */
using EntityCache.Business;
using EntityCache.Entities.Indexes;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Indexes
{
    public class IxProductDescFieldsMapper : IxBaseMapper, IItemAsyncMapper<IndexEntityBusiness, IxProductDescField>
    {
        public static IxProductDescFieldsMapper Instance { get; private set; } = new IxProductDescFieldsMapper();

        /// <summary>
        /// A null source yields null regardless of destination; a missing destination is created,
        /// an existing one has only its two keys overwritten.
        /// </summary>
        public async Task<IxProductDescField> MapAsync(string contextGuid, IndexEntityBusiness source, IxProductDescField destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                    destination = new IxProductDescField();
                }
                destination.EntityGuid = source.EntityGuid;
                destination.WordId = source.WordId;
            }
            catch (Exception ex)
            {
                // The exception stops further copying but not the method, which still returns the
                // destination.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

        /// <summary>
        /// MapperUtilities drives the per-item calls to MapAsync and collects into the optional
        /// destination list.
        /// </summary>
        public async Task<List<IxProductDescField>> MapListAsync(string contextGuid, IEnumerable<IndexEntityBusiness> source, List<IxProductDescField> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName).ConfigureAwait(false);
        }
    }
}
