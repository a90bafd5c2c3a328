/*
 * Converts customer roles in both directions between the CustomerRole persistence entity and
 * CustomerRoleBusiness for the sync repository. Each MapAsync fills a caller-supplied object or a
 * new one and returns a completed task without awaiting anything. MetaData is stored as JSON text
 * on the entity and held as a string dictionary on the business object, so one method parses it
 * and the other serializes it. Both follow the same error rule: cancellations pass through, a
 * failure whose message carries the user-cancel text becomes an OperationCanceledException, and
 * anything else is logged and rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Customers;
using EntityCache.Core.Repository.Customer;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Customer;
using SharedAccEntityFramworkPersistence.Core;
using JallaLio.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using JallaLio.Core;
using EntityCache.Core.INoGuidRepository;
using EntityCache.Core.IRepository;
using EntityCache.Core.Repository;
using PacketParser.Entities.Interfaces;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Customer
{
    internal partial class CustomerRolePersistenceRepository : PersistenceSyncRepository<
        CustomerRoleBusiness, SharedAccEntityFramworkPersistence.Entities.Customer.CustomerRole>,
        ICustomerRoleRepository
    {
        #region mapping model
        private class mapper : 
            IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Customer.CustomerRole, CustomerRoleBusiness>, // Entity To Service
            IItemAsyncMapper<CustomerRoleBusiness, SharedAccEntityFramworkPersistence.Entities.Customer.CustomerRole> // Service To Entity
        {
            /// <summary>
            /// Entity-to-business direction. A new business object is built with the given
            /// contextGuid, while a supplied one keeps whatever context it already had.
            /// </summary>
            public Task<CustomerRoleBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Customer.CustomerRole source,
                CustomerRoleBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null entity maps to null, and any destination passed in is discarded.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new CustomerRoleBusiness(contextGuid);
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.WordPressName = source.WordPressName;
                    destination.PriceTypeGuid = source.PriceTypeGuid;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    // Parses the stored JSON text into a Dictionary<string, string>. The opposite
                    // method writes it back with ToStringJson.
                    destination.MetaData = source.MetaData.FromJson<System.Collections.Generic.Dictionary<string, string>>();
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exp)
                {
                    // Matching on message text turns a cancellation reported as a plain exception
                    // into an OperationCanceledException. The new exception is thrown without
                    // logging and does not carry the original one.
                    if (exp.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(exp, "");
                    throw;
                }
            }

            /// <summary>
            /// Business-to-entity direction. Every string column is coalesced to an empty string,
            /// so a null Name, Description or delivery text is written as "" and reads back as ""
            /// rather than null.
            /// </summary>
            public Task<SharedAccEntityFramworkPersistence.Entities.Customer.CustomerRole> MapAsync(string contextGuid, CustomerRoleBusiness source,
                SharedAccEntityFramworkPersistence.Entities.Customer.CustomerRole destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new SharedAccEntityFramworkPersistence.Entities.Customer.CustomerRole();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name ?? "";
                    destination.WordPressName = source.WordPressName ?? "";
                    destination.PriceTypeGuid = source.PriceTypeGuid;
                    destination.Status = source.Status;
                    destination.Description = source.Description ?? "";
                    // Serializes the dictionary back to JSON text. The ?? "" keeps the column from
                    // receiving null even if the serializer returns null.
                    destination.MetaData = source.MetaData.ToStringJson() ?? "";
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage ?? "";
                    destination.DeliveryShortMessage = source.DeliveryShortMessage ?? "";
                    destination.HostRefrenced = source.HostRefrenced ?? "";
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exp)
                {
                    if (exp.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();


                    // Reached only for failures that are neither cancellations nor carry the
                    // user-cancel text. The bare throw keeps the original stack trace.
                    WebErrorLog.Instance.StartLog(exp, "");
                    throw;
                }
            }
        }
        #endregion

    }
}
