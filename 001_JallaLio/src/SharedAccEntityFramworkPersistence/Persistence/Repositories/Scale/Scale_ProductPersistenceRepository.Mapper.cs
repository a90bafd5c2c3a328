/*
 * Maps scale products in both directions between the Scale_Product persistence entity and
 * Scale_ProductBusiness for its repository. The two MapAsync overloads copy the same eleven fields
 * into a supplied object or a new one, then return a completed task. These fields include Price,
 * Barcode, IsWeight and the GroupGuid and VahedGuid references. Values are assigned directly, with
 * no null replacement, so nulls carry across in both directions. Cancellation passes through, a
 * failure with the user-cancel message becomes an OperationCanceledException, and other exceptions
 * are logged and rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Scale;
using EntityCache.Core.Repository.Scale;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using SharedAccEntityFramworkPersistence.Core;
using JallaLio.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using JallaLio.Core;
using EntityCache.Core.INoGuidRepository;
using EntityCache.Core.IRepository;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
    internal partial class Scale_ProductPersistenceRepository : PersistenceRepository<
        Scale_ProductBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Product>,
        IScale_ProductRepository
    {
        #region mapping model
        private class mapper : 
            IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Product, Scale_ProductBusiness>, // Entity To Service
            IItemAsyncMapper<Scale_ProductBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Product> // Service To Entity
        {
            /// <summary>
            /// Entity-to-business direction. A newly built business object takes contextGuid
            /// through its constructor, while a supplied one keeps its own.
            /// </summary>
            public Task<Scale_ProductBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Product source,
                Scale_ProductBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null entity maps to null, discarding any destination passed in.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new Scale_ProductBusiness(contextGuid);
                    destination.Name = source.Name;
                    destination.Code = source.Code;
                    destination.GroupGuid = source.GroupGuid;
                    destination.VahedGuid = source.VahedGuid;
                    // IsWeight is copied as is. Nothing here ties it to Price or VahedGuid.
                    destination.IsWeight = source.IsWeight;
                    destination.Price = source.Price;
                    destination.Barcode = source.Barcode;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    // Guid is copied last, but the assignments do not read one another, so their
                    // order does not change the result.
                    destination.Guid = source.Guid;
                    destination.Description = source.Description;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exp)
                {
                    // Turns a cancellation that surfaced as a plain exception, recognised by its
                    // message text, into an OperationCanceledException without logging it.
                    if (exp.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(exp, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business-to-entity direction. Reusing a supplied entity overwrites only these eleven
            /// fields and leaves its other members untouched.
            /// </summary>
            public Task<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Product> MapAsync(string contextGuid, Scale_ProductBusiness source,
                SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Product destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new SharedAccEntityFramworkPersistence.Entities.Scale.Scale_Product();
                    destination.Name = source.Name;
                    destination.Code = source.Code;
                    destination.GroupGuid = source.GroupGuid;
                    destination.VahedGuid = source.VahedGuid;
                    destination.IsWeight = source.IsWeight;
                    destination.Price = source.Price;
                    destination.Barcode = source.Barcode;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Description = source.Description;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exp)
                {
                    if (exp.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();


                    // Other failures are logged through WebErrorLog and rethrown with the original
                    // stack trace.
                    WebErrorLog.Instance.StartLog(exp, "");
                    throw;
                }
                // Only reached after all eleven assignments succeed.
                return Task.FromResult(destination);
            }
        }
        #endregion

    }
}
