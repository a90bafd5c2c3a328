/*
 * Copies index entries for customer fields between the IxCustomerAllFields entity and
 * IndexEntityBusiness, in three directions: entity to business, entity to entity and business to
 * entity. Every item overload carries over just WordId and EntityGuid, returns null for a null
 * source, builds a destination when none is given and otherwise updates the one passed in. Each
 * list overload hands the sequence to MapperUtilities with this object as the per-item converter.
 * One shared Instance serves all callers.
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
    public class IxCustomerAllFieldsMapper : IxBaseMapper, IItemAsyncMapper<IxCustomerAllFields, IndexEntityBusiness>,
        IItemAsyncMapper<IndexEntityBusiness, IxCustomerAllFields>, IItemAsyncMapper<IxCustomerAllFields, IxCustomerAllFields>,
        IItemAsyncMapper<IndexEntityBusiness, IndexEntityBusiness>
    {
        /// <summary>
        /// Built once when the class is first used; the private setter keeps callers on this one
        /// object, and the methods shown store nothing on it.
        /// </summary>
        public static IxCustomerAllFieldsMapper Instance { get; private set; } = new IxCustomerAllFieldsMapper();

        /// <summary>
        /// A null source returns null even if a destination was supplied; otherwise only the two
        /// keys are copied, so source {WordId 7, EntityGuid g} yields a business entry with WordId
        /// 7 and EntityGuid g and every other member left as its constructor or the caller set it.
        /// </summary>
        public async Task<IndexEntityBusiness> MapAsync(string contextGuid, IxCustomerAllFields source,
            IndexEntityBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                    destination = new IndexEntityBusiness(contextGuid);
                }
                destination.WordId = source.WordId;
                destination.EntityGuid = source.EntityGuid;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the caller receives the destination as
                // far as it got, possibly with WordId set but EntityGuid not.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

        public async Task<List<IndexEntityBusiness>> MapListAsync(string contextGuid, IEnumerable<IxCustomerAllFields> source,
            List<IndexEntityBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // Type inference on source and destination picks the
            // IxCustomerAllFields-to-IndexEntityBusiness view of this mapper for each item.
            return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName).ConfigureAwait(false);
        }



        /// <summary>
        /// Entity-to-entity copy: with a null destination this produces a new IxCustomerAllFields
        /// holding the same two keys, and with a given one it overwrites just those keys.
        /// </summary>
        public async Task<IxCustomerAllFields> MapAsync(string contextGuid, IxCustomerAllFields source,
            IxCustomerAllFields destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                    destination = new IxCustomerAllFields();
                }
                destination.WordId = source.WordId;
                destination.EntityGuid = source.EntityGuid;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }




        public async Task<List<IxCustomerAllFields>> MapListAsync(string contextGuid, IEnumerable<IxCustomerAllFields> source,
            List<IxCustomerAllFields> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName).ConfigureAwait(false);
        }



        /// <summary>
        /// Reverse of the first overload; the new entity takes no contextGuid, so that argument
        /// plays no part here.
        /// </summary>
        public async Task<IxCustomerAllFields> MapAsync(string contextGuid, IndexEntityBusiness source,
            IxCustomerAllFields destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                    destination = new IxCustomerAllFields();
                }
                destination.WordId = source.WordId;
                destination.EntityGuid = source.EntityGuid;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }


        public async Task<List<IxCustomerAllFields>> MapListAsync(string contextGuid, IEnumerable<IndexEntityBusiness> source,
            List<IxCustomerAllFields> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // Here the element types select the IndexEntityBusiness-to-IxCustomerAllFields
            // overload for every item.
            return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName).ConfigureAwait(false);
        }


    }
}
