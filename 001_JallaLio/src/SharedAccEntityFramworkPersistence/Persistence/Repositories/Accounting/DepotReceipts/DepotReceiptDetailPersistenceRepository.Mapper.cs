/*
 * Maps DepotReceiptDetail rows between the persistence entity and the business object. Writing to
 * the entity is a plain copy of twelve fields onto a supplied or new entity. Reading is
 * asynchronous and requires the caller to pass in the business object to fill. ProductGuid,
 * DepotGuid, V2Guid, Quantity and V2Quantity go through that object's own async setters, which are
 * awaited one after another, and the object is then marked Synced. Both directions let
 * OperationCanceledException through unlogged, turn errors carrying a user-cancel message into
 * OperationCanceledException, and log and rethrow everything else.
 */
using JallaLio.Persistence;
using EntityCache.Business.Accounting.DepotReceipt;
using EntityCache.Core.Repository.Accounting.DepotReceipt;
using EntityCache.Entities;
using PacketParser.Entities.ProductType;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Persistence;
using System;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces;
using EntityCache.Business.Accounting.Master;
using System.Linq.Expressions;
using EntityCache.Core.Repository.Accounting.Master;
using PacketParser.Parsers;
using EntityCache.Entities.Master;
using EntityCache.Core.Repository;
using EntityCache.Core;
using System.Threading;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DepotReceipts
{
    internal class DepotReceiptDetailPersistenceRepository : JallaLio.Persistence.PersistenceMasterRepository<DepotReceiptDetailBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass.DepotReceiptDetail>, IDepotReceiptDetailRepository
    {
        #region Mapping
        private class mapper : IItemAsyncMapper<DepotReceiptDetailBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass.DepotReceiptDetail>,
                               IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass.DepotReceiptDetail, DepotReceiptDetailBusiness>
        {
            #region map Business => SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass.DepotReceiptDetail

            /// <summary>
            /// Business to entity. The entity is filled synchronously and returned as a completed
            /// task.
            /// </summary>
            public Task<SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass.DepotReceiptDetail> MapAsync(string contextGuid
                , DepotReceiptDetailBusiness source
                , SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass.DepotReceiptDetail destination = default
                , string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        // For a null source, null is returned whether or not a destination was
                        // supplied.
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        destination = new SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass.DepotReceiptDetail();
                    }

                    // A reused entity mirrors the business object on these twelve properties,
                    // including MasterGuid, Ordinal and ReferenceGuid. Its other properties are
                    // left as they were.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.MasterGuid = source.MasterGuid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.DepotGuid = source.DepotGuid;
                    destination.Quantity = source.Quantity;
                    destination.V2Guid = source.V2Guid;
                    destination.V2Quantity = source.V2Quantity;
                    destination.Ordinal = source.Ordinal;
                    destination.ReferenceGuid = source.ReferenceGuid;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    // Cancellations are rethrown without being logged.
                    throw;
                }
                catch (Exception exp)
                {
                    // An error whose message contains this text becomes a fresh
                    // OperationCanceledException without logging, and the original exception is
                    // discarded.
                    if (exp.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(exp);
                    }
                    // Any remaining error is logged and rethrown with its stack trace intact.
                    throw;
                }
            }

            /// <summary>
            /// Entity to business. This is the only truly asynchronous overload in the file,
            /// because the setters it calls return tasks.
            /// </summary>
            public async Task<DepotReceiptDetailBusiness> MapAsync(string contextGuid
                , SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass.DepotReceiptDetail source
                , DepotReceiptDetailBusiness destination = default
                , string tranName = "", CancellationToken token = default)
            {
                // This check sits before the try block, so the exception is neither logged nor
                // converted. It is thrown even when source is null, which means callers must
                // always supply the target object.
                if (destination == null)
                    throw new ArgumentNullException("Please Pass New Destination");

                try
                {
                    if (source == null)
                    {
                        // With a null source the caller's object is left as it was, and null is
                        // returned in its place.
                        destination = null;
                        return destination;
                    }

                    // Plain properties are assigned directly; only the five values that follow go
                    // through setters.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.MasterGuid = source.MasterGuid;
                    // The setters run in this order: product, depot, V2 guid, quantity, V2
                    // quantity. Each is awaited before the next starts, and all get the same token
                    // and tranName. Product, V2 guid and quantity are also given EnSystem.Account.
                    // If one setter throws, the ones before it have been applied and the ones
                    // after it never run.
                    await destination.SetProductGuidAsync(source.ProductGuid, EnSystem.Account, token, tranName);
                    await destination.SetDepotGuidAsync(source.DepotGuid, token, tranName);
                    await destination.SetV2GuidAsync(EnSystem.Account, source.V2Guid, token, tranName);
                    await destination.SetQuantityAsync(EnSystem.Account, source.Quantity, token, tranName);
                    await destination.SetV2QtAsync(source.V2Quantity, token, tranName);
                    destination.Ordinal = source.Ordinal;
                    destination.ReferenceGuid = source.ReferenceGuid;
                    // This is set after the setters, so Synced is the status the caller sees,
                    // whatever those setters did to it.
                    destination.ChangeStatus = EntityChangeSt.Synced;
                    return destination;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation from any awaited setter passes through unlogged.
                    throw;
                }
                catch (Exception exp)
                {
                    // The same message check as in the write direction converts such errors into
                    // OperationCanceledException.
                    if (exp.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(exp);
                    }
                    // Other failures are logged and rethrown, leaving the destination partly
                    // filled.
                    throw;
                }
            }

            #endregion
        }
        #endregion

    }
}
