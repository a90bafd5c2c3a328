/*
 * Turns an IndexEntityBusiness into an IxProductT8Field index row by copying its EntityGuid and
 * WordId. A null source gives null, and exceptions are logged rather than thrown. Lists are mapped
 * by MapperUtilities through this mapper.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using EntityCache.Entities.Indexes;
using PacketParser.Entities;
using Newtonsoft.Json;
using PacketParser.Mapping;
using EntityCache.Business;

namespace EntityCache.Mapping.BusinessMappers.Indexes
{
    public class IxProductT8FieldsMapper : IxBaseMapper, IItemAsyncMapper<IndexEntityBusiness, IxProductT8Field>
    {
        public static IxProductT8FieldsMapper Instance { get; private set; } = new IxProductT8FieldsMapper();

        /// <summary>
        /// A supplied destination is reused and only its two index fields are overwritten.
        /// </summary>
        public async Task<IxProductT8Field> MapAsync(string contextGuid, IndexEntityBusiness source, IxProductT8Field destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    return destination = null;
                }
                else
                {
                    destination = destination ?? new IxProductT8Field();

                    destination.EntityGuid = source.EntityGuid;
                    destination.WordId = source.WordId;

                    // This is the normal exit. The return after the catch is reached only when
                    // copying throws.
                    return destination;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            // Reached after a logged exception, and returns the destination as it stands then,
            // which may be a new and unfilled object.
            return destination;
        }

        public Task<List<IxProductT8Field>> MapListAsync(string contextGuid, IEnumerable<IndexEntityBusiness> source, List<IxProductT8Field> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // Passes 20 to the helper, as the other mappers do.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
