/*
 * Builds or updates an IxProductT4Field from an IndexEntityBusiness through a single static mapper
 * instance, copying EntityGuid and WordId only. MapAsync does one item. MapListAsync sends the
 * whole sequence and this mapper to the MapListAsync extension on the source.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Entities.Indexes;
using EntityCache.Interfaces;
using EntityCache.Business;

namespace EntityCache.Mapping.BusinessMappers.Indexes
{
    public class IxProductT4FieldsMapper : IxBaseMapper, IItemAsyncMapper<IndexEntityBusiness, IxProductT4Field>
    {
        /// <summary>
        /// A singleton instance property for this Object Mapper class
        /// </summary>
        public static IxProductT4FieldsMapper Instance { get; private set; } = new IxProductT4FieldsMapper();

        /// <summary>
        /// Asynchronous mapping from IndexEntityBusiness to IxProductT4Field.  
        /// </summary>
        public async Task<IxProductT4Field> MapAsync(string contextGuid,
                                            IndexEntityBusiness source,
                                            IxProductT4Field destination = default(IxProductT4Field),
                                            string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                // A null source returns null, and any destination supplied by the caller is not
                // returned.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                // A supplied destination is changed in place and returned, and properties other
                // than the two below keep their values.
                if (destination == null)
                    destination = new IxProductT4Field();

                //Normal Entity and its Fields Section
                destination.EntityGuid = source.EntityGuid;
                // Example: if the source has WordId 120, the destination ends with WordId 120 and
                // the same EntityGuid.
                destination.WordId = source.WordId;

            }
            catch (Exception ex)
            {
                // Any exception during the copy is logged here and not rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            // The object returned after a failure may have EntityGuid set but an old or default
            // WordId.
            return destination;
        }

        /// <summary>
        /// Asynchronous bulk mapping from a sequence of IndexEntityBusiness to a list of IxProductT4Field.  
        /// </summary>
        public Task<List<IxProductT4Field>> MapListAsync(string contextGuid,
                                        IEnumerable<IndexEntityBusiness> source,
                                        List<IxProductT4Field> destination = default(List<IxProductT4Field>),
                                        string tranName = "", System.Threading.CancellationToken token = default)
        {
            // This method is not async itself, so the extension's Task is returned to the caller
            // as it is.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
