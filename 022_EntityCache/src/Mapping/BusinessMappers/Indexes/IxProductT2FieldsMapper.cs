/*
 * Turns an IndexEntityBusiness into an IxProductT2Field by copying EntityGuid and WordId, through
 * a mapper shared as one static instance. MapAsync covers single items. MapListAsync passes the
 * whole sequence, this mapper and the destination list to the MapListAsync extension on the
 * source.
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
    public class IxProductT2FieldsMapper : IxBaseMapper, IItemAsyncMapper<IndexEntityBusiness, IxProductT2Field>
    {
        /// <summary>
        /// A singleton instance property for this Object Mapper class
        /// </summary>
        public static IxProductT2FieldsMapper Instance { get; private set; } = new IxProductT2FieldsMapper();

        /// <summary>
        /// Asynchronous mapping from IndexEntityBusiness to IxProductT2Field.  
        /// </summary>
        public async Task<IxProductT2Field> MapAsync(string contextGuid,
                                            IndexEntityBusiness source,
                                            IxProductT2Field destination = default(IxProductT2Field),
                                            string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                // A null source always produces null, and any destination the caller passed in is
                // dropped from the result.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                // A non-null destination is reused, so the caller's object itself is changed and
                // then returned.
                if (destination == null)
                    destination = new IxProductT2Field();

                //Normal Entity and its Fields Section
                destination.EntityGuid = source.EntityGuid;
                // Example: if source.WordId is 15, destination.WordId becomes 15 and EntityGuid
                // matches the source's.
                destination.WordId = source.WordId;

            }
            catch (Exception ex)
            {
                // Any exception raised during the copy is logged and not rethrown.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            // This returns the same destination on success and after a logged failure, in which
            // case it may be only partly filled.
            return destination;
        }

        /// <summary>
        /// Asynchronous bulk mapping from a sequence of IndexEntityBusiness to a list of IxProductT2Field.  
        /// </summary>
        public Task<List<IxProductT2Field>> MapListAsync(string contextGuid,
                                        IEnumerable<IndexEntityBusiness> source,
                                        List<IxProductT2Field> destination = default(List<IxProductT2Field>),
                                        string tranName = "", System.Threading.CancellationToken token = default)
        {
            // The caller gets the extension's Task directly, because this method does not await
            // it.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
