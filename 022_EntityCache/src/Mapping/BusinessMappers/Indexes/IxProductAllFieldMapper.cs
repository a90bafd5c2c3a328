/*
 * Converts IndexEntityBusiness index entries into IxProductAllFields entities in one direction
 * only, copying EntityGuid and WordId. MapAsync handles one entry and MapListAsync passes the
 * whole sequence to MapperUtilities with this mapper as the per-item converter. Callers share the
 * single Instance.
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
    public class IxProductAllFieldMapper : IxBaseMapper, IItemAsyncMapper<IndexEntityBusiness, IxProductAllFields>
    {
        public static IxProductAllFieldMapper Instance { get; private set; } = new IxProductAllFieldMapper();

        /// <summary>
        /// A null source gives null and drops any destination passed in; a null destination is
        /// replaced by a new entity, and a supplied one is updated in place.
        /// </summary>
        public async Task<IxProductAllFields> MapAsync(string contextGuid, IndexEntityBusiness source, IxProductAllFields destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                    destination = new IxProductAllFields();
                }
                destination.EntityGuid = source.EntityGuid;
                destination.WordId = source.WordId;
            }
            catch (Exception ex)
            {
                // Logged, not rethrown, so the returned entity may be only partly filled.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

        public async Task<List<IxProductAllFields>> MapListAsync(string contextGuid, IEnumerable<IndexEntityBusiness> source, List<IxProductAllFields> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName).ConfigureAwait(false);
        }
    }
}
