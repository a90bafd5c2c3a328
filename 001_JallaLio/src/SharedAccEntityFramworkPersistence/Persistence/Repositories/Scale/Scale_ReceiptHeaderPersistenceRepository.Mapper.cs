/*
 * Maps scale receipt headers in both directions between the Scale_ReceiptHeader persistence entity
 * and Scale_ReceiptHeaderBusiness for its repository. Both MapAsync overloads copy the same
 * fourteen fields into a supplied object or a new one and return a completed task. These fields
 * cover workstation and serial details, receipt number and time, user name, invoice type and the
 * total figures. Totals are copied, not recomputed, so TotalAmounts, TotalWeights, TotalItems and
 * TotalItemFromPlu keep whatever values the source held. Cancellation passes through, a failure
 * with the user-cancel message becomes an OperationCanceledException, and other exceptions are
 * logged and rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Scale;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using SharedAccEntityFramworkPersistence.Core;
using JallaLio.Persistence;
using SharedAccEntityFramworkPersistence.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using JallaLio.Core;
using EntityCache.Core.IRepository;
using EntityCache.Core.INoGuidRepository;
using EntityCache.Core.Repository.Scale;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
    internal partial class Scale_ReceiptHeaderPersistenceRepository : PersistenceRepository<
        Scale_ReceiptHeaderBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_ReceiptHeader>,
        IScale_ReceiptHeaderRepository
    {
        #region mapping model
        private class mapper : 
            IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_ReceiptHeader, Scale_ReceiptHeaderBusiness>, // Entity To Service
            IItemAsyncMapper<Scale_ReceiptHeaderBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_ReceiptHeader> // Service To Entity
        {
            /// <summary>
            /// Entity-to-business direction. The business constructor receives contextGuid only
            /// when no destination was supplied.
            /// </summary>
            public Task<Scale_ReceiptHeaderBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_ReceiptHeader source,
                Scale_ReceiptHeaderBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null entity maps to null even when a destination object was passed in.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // Reusing a supplied business object overwrites only the fields below, and any
                    // other members keep their earlier values.
                    destination ??= new Scale_ReceiptHeaderBusiness(contextGuid);
                    destination.WorkstationIp = source.WorkstationIp;
                    destination.SerialNumber = source.SerialNumber;
                    destination.ReceiptNumber = source.ReceiptNumber;
                    destination.ReceiptTime = source.ReceiptTime;
                    destination.GhorfehName = source.GhorfehName;
                    destination.WorkstationNumber = source.WorkstationNumber;
                    destination.UserName = source.UserName;
                    destination.InvoiceType = source.InvoiceType;
                    destination.DiscountSupercharge = source.DiscountSupercharge;
                    // Copied straight from the entity. Nothing here checks that the totals agree
                    // with any receipt lines.
                    destination.TotalAmounts = source.TotalAmounts;
                    destination.TotalWeights = source.TotalWeights;
                    destination.TotalItems = source.TotalItems;
                    destination.TotalItemFromPlu = source.TotalItemFromPlu;
                    destination.Guid = source.Guid;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exp)
                {
                    // A cancellation reported through an ordinary exception is recognised by its
                    // message text and rethrown as an OperationCanceledException, without being
                    // logged.
                    if (exp.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(exp, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business-to-entity direction. It assigns the same fourteen fields in the same order
            /// as the method above.
            /// </summary>
            public Task<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_ReceiptHeader> MapAsync(string contextGuid, Scale_ReceiptHeaderBusiness source,
                SharedAccEntityFramworkPersistence.Entities.Scale.Scale_ReceiptHeader destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new SharedAccEntityFramworkPersistence.Entities.Scale.Scale_ReceiptHeader();
                    destination.WorkstationIp = source.WorkstationIp;
                    destination.SerialNumber = source.SerialNumber;
                    destination.ReceiptNumber = source.ReceiptNumber;
                    destination.ReceiptTime = source.ReceiptTime;
                    destination.GhorfehName = source.GhorfehName;
                    destination.WorkstationNumber = source.WorkstationNumber;
                    destination.UserName = source.UserName;
                    destination.InvoiceType = source.InvoiceType;
                    // DiscountSupercharge is copied unchanged, and no sign or range is enforced
                    // here.
                    destination.DiscountSupercharge = source.DiscountSupercharge;
                    destination.TotalAmounts = source.TotalAmounts;
                    destination.TotalWeights = source.TotalWeights;
                    destination.TotalItems = source.TotalItems;
                    destination.TotalItemFromPlu = source.TotalItemFromPlu;
                    destination.Guid = source.Guid;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exp)
                {
                    if (exp.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();


                    // Any other failure is logged through WebErrorLog and rethrown with its
                    // original stack trace.
                    WebErrorLog.Instance.StartLog(exp, "");
                    throw;
                }
                // Reached only when all fourteen assignments complete.
                return Task.FromResult(destination);
            }
        }
        #endregion

    }
}
