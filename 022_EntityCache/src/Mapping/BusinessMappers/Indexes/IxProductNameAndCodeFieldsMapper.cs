/*
 * Produces IxProductNameAndCodeField entities from IndexEntityBusiness entries by copying
 * EntityGuid and WordId, either for one entry or, via MapperUtilities, for a whole sequence using
 * this mapper per element. The static Instance is the shared object callers use, and no mapping
 * back to the business type is offered here.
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
    public class IxProductNameAndCodeFieldsMapper : IxBaseMapper, IItemAsyncMapper<IndexEntityBusiness, IxProductNameAndCodeField>
    {
        public static IxProductNameAndCodeFieldsMapper Instance { get; private set; } = new IxProductNameAndCodeFieldsMapper();

        /// <summary>
        /// For a null source the result is null; otherwise the supplied destination, or a new one
        /// when none is given, gets the two keys and nothing more.
        /// </summary>
        public async Task<IxProductNameAndCodeField> MapAsync(string contextGuid, IndexEntityBusiness source, IxProductNameAndCodeField destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                    destination = new IxProductNameAndCodeField();
                }
                destination.EntityGuid = source.EntityGuid;
                destination.WordId = source.WordId;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, leaving the caller with a possibly
                // half-copied entity.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

        /// <summary>
        /// Each element of source is converted by MapAsync through MapperUtilities, with the
        /// optional destination list passed along.
        /// </summary>
        public async Task<List<IxProductNameAndCodeField>> MapListAsync(string contextGuid, IEnumerable<IndexEntityBusiness> source, List<IxProductNameAndCodeField> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName).ConfigureAwait(false);
        }
    }
}
