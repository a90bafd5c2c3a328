/*
 * Maps customer-to-group relation records among CustomerGroupRelationBusiness and
 * WebCustomerGroupRelation, copying only CustomerGuid, GroupGuid and Ordinal. The three item
 * overloads check for a null source, then create or reuse a destination and assign the fields.
 * Each returns a completed task, because no real asynchronous work is done. A cancellation
 * exception is rethrown as it is, and any other exception is logged through WebErrorLog and then
 * rethrown. The list overloads hand this mapper to MapperUtilities.MapListAsync.
 */
using EntityCache.Business.Customers;
using PacketParser.Entities;
using PacketParser.Mapping;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Customer
{
    public class CustomerGroupRelationMapper : IItemAsyncMapper<CustomerGroupRelationBusiness, WebCustomerGroupRelation>, IItemAsyncMapper<CustomerGroupRelationBusiness, CustomerGroupRelationBusiness>, IItemAsyncMapper<WebCustomerGroupRelation, CustomerGroupRelationBusiness>
    {
        #region Properties
		/// <summary>
		/// A single shared mapper instance that is set once at type initialisation.
		/// </summary>
		public static CustomerGroupRelationMapper Instance { get; private set; } = new CustomerGroupRelationMapper();
        #endregion

        #region Async Methods

        /// <summary>
        /// Business to web. The relation carries no Guid of its own here; it is identified only by
        /// the customer and group pair plus Ordinal.
        /// </summary>
        public Task<WebCustomerGroupRelation> MapAsync(string contextGuid, CustomerGroupRelationBusiness source, WebCustomerGroupRelation destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // When the caller provides an object it is mutated and returned. Otherwise a fresh
                // WebCustomerGroupRelation is built.
                if (destination == null)
                    destination = new WebCustomerGroupRelation();
                // Only these three fields are assigned. Any other state on a reused destination
                // stays as it was.
                destination.CustomerGuid = source.CustomerGuid;
                destination.GroupGuid = source.GroupGuid;
                destination.Ordinal = source.Ordinal;
                return Task.FromResult(destination);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Business to business. The result is bound to contextGuid, whatever context the source
        /// belongs to.
        /// </summary>
        public Task<CustomerGroupRelationBusiness> MapAsync(string contextGuid, CustomerGroupRelationBusiness source, CustomerGroupRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new CustomerGroupRelationBusiness(contextGuid);
                // This is assigned again after construction so that a destination the caller
                // passed in also takes the new contextGuid.
                destination.ContextGuid = contextGuid;
                destination.CustomerGuid = source.CustomerGuid;
                destination.GroupGuid = source.GroupGuid;
                destination.Ordinal = source.Ordinal;
                return Task.FromResult(destination);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Web to business: the same three fields, with the business object placed under the
        /// caller's context.
        /// </summary>
        public Task<CustomerGroupRelationBusiness> MapAsync(string contextGuid, WebCustomerGroupRelation source, CustomerGroupRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new CustomerGroupRelationBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.CustomerGuid = source.CustomerGuid;
                destination.GroupGuid = source.GroupGuid;
                destination.Ordinal = source.Ordinal;
                return Task.FromResult(destination);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

		
        /// <summary>
        /// These take an enumerable and return a list task. Which item overload is used follows
        /// from the generic element types passed with this instance.
        /// </summary>
        public Task<List<WebCustomerGroupRelation>> MapListAsync(string contextGuid, IEnumerable<CustomerGroupRelationBusiness> source, List<WebCustomerGroupRelation> destination = null, string tranName = "", CancellationToken token = default)
        {
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
		}
        public Task<List<CustomerGroupRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerGroupRelationBusiness> source, List<CustomerGroupRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
		}
        public Task<List<CustomerGroupRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCustomerGroupRelation> source, List<CustomerGroupRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
		}

        #endregion
    }
}
