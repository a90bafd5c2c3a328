/*
 * Maps and stores rows of the issued-cheque view, converting between the database entity
 * ViewCheckSh and the business object ViewCheckShBusiness. A nested mapper does the conversion in
 * both directions, and the inherited sync repository reaches it through MapFromDatabase and
 * MapToDatabase. Two methods work directly on the Entity Framework context: one reads the transfer
 * details of a cheque, and one forces a cheque's status. Both take a transaction name. When a name
 * is given, the context is left open for the caller; when the name is empty, the method disposes
 * the context itself. Derived classes must supply the summary query.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    public abstract class ViewCheckShBasePersistenceRepository : PersistenceSyncRepository<ViewCheckShBusiness, ViewCheckSh>,
    IViewCheckShRepository
    {
        #region Implementation of EntityRepository<ViewCheckShBusiness>

        #region Properties

        /// <summary>
        /// Both flags report true to the base repository; the mapper copies the entity's
        /// ServerStatus and Modified fields in both directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Calling Dispose more than once does nothing after the first call. Any exception is
        /// logged and swallowed, so disposal never throws to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // The flag is set before base.Dispose runs, so if the base throws, a later call
                // still returns early instead of retrying.
                IsDisposed = true;
                // After this, MapFromDatabase and MapToDatabase return null, so the repository
                // must not map anything once disposed.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The ContextHolder goes to the base class, which supplies the dbContext that the query
        /// methods below open contexts from.
        /// </summary>
        public ViewCheckShBasePersistenceRepository(ContextHolder db) : base(db)
        {
        }

        #endregion Constructors

        #region Methods
        /// <summary>
        /// Each derived class implements the summary over the optional date range, inside the named
        /// transaction when one is given.
        /// </summary>
        public abstract Task<IEnumerable<ChequeSHSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName);
        #endregion Methods

        #region Fields

        /// <summary>
        /// One instance serves both mapping directions and holds no state of its own, so sharing it
        /// across calls is harmless.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion Fields

        #region Mapper Class

        /// <summary>
        /// The mapper implements the item mapper interface twice, so it can be handed out as either
        /// direction. Each single-item map finishes synchronously and returns a completed task.
        /// </summary>
        private class mapper : PacketParser.Mapping.IItemAsyncMapper<ViewCheckShBusiness, ViewCheckSh>,
            PacketParser.Mapping.IItemAsyncMapper<ViewCheckSh, ViewCheckShBusiness>
        {
            public Task<ViewCheckSh> MapAsync(string contextGuid, ViewCheckShBusiness source, ViewCheckSh destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields a null result even when a destination object was passed
                    // in; the destination is not cleared.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is overwritten field by field and returned, so
                    // callers can reuse an existing tracked entity.
                    if (destination == null)
                        destination = new ViewCheckSh();

                    destination.Guid = source.Guid;
                    // Null strings are stored as empty strings on the way to the database. The
                    // reverse map does not undo this, so a null Number comes back as "".
                    destination.Number = source.Number ?? "";
                    destination.Price = source.Price;
                    destination.ChequeStatus = source.ChequeStatus;
                    destination.BankName = source.BankName ?? "";
                    destination.CustomerFullName = source.CustomerFullName ?? "";
                    destination.PardakhtDate = source.PardakhtDate;
                    destination.GuidSanad = source.GuidSanad;
                    destination.Aval2re = source.Aval2re;
                    destination.DateSarresidM = source.DateSarresidM;
                    destination.PardakhtDesc = source.PardakhtDesc ?? "";
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;

                    destination.IsEnteghali = source.IsEnteghali;
                    destination.SayadiRegistered = source.SayadiRegistered;

                    // DateUtc is computed from the due date and is not copied from the business
                    // object. A local time of 10:00 in a zone at UTC+3:30 is stored as 06:30. A
                    // value whose Kind is Utc is kept as it is, and an Unspecified value is
                    // treated as local.
                    destination.DateUtc = destination.DateSarresidM.ToUniversalTime();
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The two texts matched here are turned into an OperationCanceledException, so
                    // callers handle them like a cancellation. The original exception is not
                    // logged in that case.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Other errors are logged and then rethrown with their stack trace intact.
                    WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<ViewCheckShBusiness> MapAsync(string contextGuid, ViewCheckSh source, ViewCheckShBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new ViewCheckShBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    // In this direction strings are copied unchanged, so nulls from the database
                    // stay null.
                    destination.Number = source.Number;
                    destination.Price = source.Price;
                    destination.ChequeStatus = source.ChequeStatus;
                    destination.BankName = source.BankName;
                    destination.CustomerFullName = source.CustomerFullName;
                    destination.PardakhtDate = source.PardakhtDate;
                    destination.GuidSanad = source.GuidSanad;
                    destination.Aval2re = source.Aval2re;
                    destination.DateSarresidM = source.DateSarresidM;
                    destination.PardakhtDesc = source.PardakhtDesc;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.IsEnteghali = source.IsEnteghali;
                    destination.SayadiRegistered = source.SayadiRegistered;
                    // DateUtc is taken as stored and is not recomputed from DateSarresidM.
                    destination.DateUtc = source.DateUtc;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Both list methods pass this instance to MapperUtilities as the item mapper, along
            /// with the fixed argument 20. The token parameter is not forwarded.
            /// </summary>
            public Task<List<ViewCheckSh>> MapListAsync(string contextGuid, IEnumerable<ViewCheckShBusiness> source, List<ViewCheckSh> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<ViewCheckShBusiness, ViewCheckSh>(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<ViewCheckShBusiness>> MapListAsync(string contextGuid, IEnumerable<ViewCheckSh> source, List<ViewCheckShBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<ViewCheckSh, ViewCheckShBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        }

        /// <summary>
        /// Both properties return the same nested mapper; they differ only in the interface view.
        /// </summary>
        public override IItemAsyncMapper<ViewCheckSh, ViewCheckShBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ViewCheckShBusiness, ViewCheckSh> MapToDatabase => Mapper;

        #endregion Mapper Class

        #endregion Implementation of EntityRepository<ViewCheckShBusiness>

        #region Implementation of IViewCheckShRepository

        /// <summary>
        /// The transfer (A2re) side of one issued cheque, read from the cheque row; null when the
        /// cheque is unknown or was not issued by transfer.
        /// </summary>
        public async Task<EntityCache.Business.Accounting.Cheque.Pardakhtcheque.PardakhtChequeSHA2reBusiness> GetA2reAsync(Guid guid, string tranName = "")
        {
            // The context is cast to Acc_ModelContext because the cheque table is only reachable
            // through that type.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // The query runs with no tracking because the row is only read. The Aval2re
                // condition makes a cheque that exists but has the flag false return null as well.
                var cheque = await context.PardakhtCheckSh.AsNoTracking().FirstOrDefaultAsync(q => q.Guid == guid && q.Aval2re).ConfigureAwait(false);
                if (cheque == null)
                    return null;
                // Each nullable guid on the row becomes Guid.Empty in the result, so callers test
                // for Empty and not for null. The repository's own ContextGuid is passed to the
                // new object.
                return new EntityCache.Business.Accounting.Cheque.Pardakhtcheque.PardakhtChequeSHA2reBusiness(ContextGuid)
                {
                    Guid = cheque.Guid,
                    TafsilGuid = cheque.A2re_TafsilGuid ?? Guid.Empty,
                    MoeinGuid = cheque.A2re_MoeinGuid ?? Guid.Empty,
                    UserGuid = cheque.UserGuid ?? Guid.Empty,
                    Is_Enteghali = cheque.IsEnteghali,
                    PardakhtDate = cheque.PardakhtDate,
                    Modified = cheque.Modified
                };
            }
            finally
            {
                // A context obtained under a transaction name belongs to that transaction, so only
                // an unnamed context is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        public Task<bool> CheckSHA2re_ISEnteghaliAsync(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> ElamPardakhtAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> EbtalAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> BargashtAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> PardakhtShode2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> Bargashty2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, DateTime dateM, int sanadNo, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> Ebtal2PardakhtaniAsync(List<ViewCheckShBusiness> checkList, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Errors, including cancellation, are not thrown. They are logged and recorded in the
        /// returned ReturnedSaveFuncInfo, so callers must inspect the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(Guid chequeGuid, ENCheckSHStatus status, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The context is fetched for the given transaction name, so the change joins that
                // transaction's context; without a name it is saved and closed here.
                var dbContext = await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);

                // The local variable shadows the inherited dbContext field. That is why the call
                // above goes through this.dbContext. The value 60000 is passed to GetContextAsync
                // together with the transaction name.
                var model = (Acc_ModelContext)dbContext;
                // This query tracks the entity, because the entity is modified and saved through
                // the same context.
                var chqSH = await model.ViewCheckSh.FirstOrDefaultAsync(q => q.Guid == chequeGuid, token)
                                .ConfigureAwait(false);
                // An unknown guid returns a result with nothing added, and no change is made.
                if (chqSH == null)
                    return res;
                chqSH.ChequeStatus = status;
                // ServerStatus is reset to None alongside the new cheque status, so the row's
                // server-side status no longer reflects any earlier value.
                chqSH.ServerStatus = ServerStatusForClient.None;
                // Setting the state to Modified marks every column for update, not only the two
                // assigned above.
                model.Entry(chqSH).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
                // With a transaction name, the change stays pending in the shared context until
                // the transaction owner saves it.
                if (string.IsNullOrEmpty(tranName))
                {
                    await model.SaveChangesAsync(token).ConfigureAwait(false);
                    await model.DisposeAsync().ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }

        public Task<IEnumerable<ViewCheckShBusiness>> GetAllAsync(ENCheckSHStatus? status, DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
