namespace JallaLio.Persistence.Repositories
{
    using JallaLio.Entities;
    using JallaLio.Model;
    using JallaLio.Persistence.Repositories.Accounting.Details;
    using EntityCache.Business;
    using EntityCache.Core;
    using EntityCache.Core.Repository;
    using EntityCache.Core.Repository.Accounting;
    using EntityCache.Core.Repository.Accounting.Details;
    using Microsoft.EntityFrameworkCore;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using PacketParser.EventArgs;
    using PacketParser.Filters;
    using PacketParser.Mapping;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    #region ReceptionRepository

    public abstract partial class ReceptionPersistenceRepositoryBase : IReceptionRepository, IEntityRepository<ReceptionBusiness, ReceptionReportBusiness>, IEditableDelivery, IDisposable
    {
        #region _Properties

        private mapper _mapper;
        private bool _isDisposed;

        protected ContextHolder dbContext;
        private IReceptionCheckRepository _receptionCheckRepo;
        private SanadDetPersistenceRepository _receptionEnteghalRepo;
        private ReceptionHavalePersistenceRepository _receptionHavaleRepo;
        private ReceptionNaghdPersistenceRepository _receptionNaghRepo;
        private ITableRelationShipRepository _relationShipRepo;

        public PacketParser.Entities.WebContextHolder Context => dbContext.Context;

        public string ContextGuid => dbContext.Context.Guid;

        public IItemAsyncMapper<Reception, ReceptionBusiness> MapFromDatabase => _mapper;

        public IItemAsyncMapper<ReceptionBusiness, Reception> MapToDatabase => _mapper;

        public IItemAsyncMapper<Reception, ReceptionReportBusiness> MapFromDatabaseToReport => _mapper;

        #endregion _Properties

        #region Constructors

        /// <summary>
        /// Construction errors are logged and swallowed, which can leave the repository only partly
        /// initialised and lead to null references later.
        /// </summary>
        public ReceptionPersistenceRepositoryBase(ContextHolder dbContext, IReceptionCheckRepository recCheque, ITableRelationShipRepository attachmentRepo)
        {
            using (JaegerMonitor jM = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    this.dbContext = dbContext;
                    _receptionCheckRepo = recCheque;
                    _receptionEnteghalRepo = new SanadDetPersistenceRepository(dbContext);
                    _receptionHavaleRepo = new ReceptionHavalePersistenceRepository(dbContext);
                    _receptionNaghRepo = new ReceptionNaghdPersistenceRepository(dbContext);
                    _relationShipRepo = attachmentRepo;
                    // The mapper shares the detail repositories so that mapping a receipt also
                    // reads and writes its cheque, cash, transfer and ledger lines through the
                    // same context holder.
                    _mapper = new mapper(_receptionCheckRepo, _receptionEnteghalRepo, _receptionHavaleRepo, _receptionNaghRepo);
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                }
            }
        }

        #endregion Constructors

        /// <summary>
        /// Counting is not supported by this repository and always throws.
        /// </summary>
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            throw new RowNotInTableException();
        }

        public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
        {
            // Writes require a named transaction, since the update is only tracked here and has to
            // be saved by whoever owns that transaction.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }
            using (JaegerMonitor jM = new PacketParser.Entities.JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var context = await dbContext.GetContextAsync(tranName);
                    Acc_ModelContext dbcontext = (Acc_ModelContext)context;
                    // FindAsync returns null for an unknown guid; the resulting exception is
                    // logged and returned inside ret rather than thrown.
                    var updateItem = await dbcontext.Receptions.FindAsync(guid);
                    updateItem.SanadNo = sanadNo;
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(updateItem, updateItem.Guid));
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                    ret.AddReturnedValue(exp);
                }
                return ret;
            }
        }

        public async Task<ReceptionBusiness> GetAsync(Guid guid, OrderBusiness order, EnSystem system, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            Acc_ModelContext dbcontext = (Acc_ModelContext)context;
            int line = 0;
            using (JaegerMonitor jM = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    var res = await dbcontext.Receptions.FirstOrDefaultAsync(x => x.Guid == guid, token);
                    if (res == null)
                    {
                        return null;
                    }
                    var ret = await MapFromDatabase.MapAsync(ContextGuid, res, new ReceptionBusiness(ContextGuid, order), tranName, token);
                    // line records the last step reached so the error log shows where loading
                    // failed; it is not updated after the ledger-line step.
                    line = 1;
                    ret.ChangeStatus = EntityChangeSt.None;
                    var tmpListRecCheq = await _receptionCheckRepo.GetAllAsync(ret.Guid, token, tranName);
                    if (system == EnSystem.Web)
                    {
                        // Web callers do not see cheques whose status is NotApproved; other
                        // systems get every cheque.
                        tmpListRecCheq = tmpListRecCheq?.Where(q => q.Status != ENUMCheck.NotApproved)?.ToList();
                    }
                    ret.AddRangeToDetList(tmpListRecCheq, system);
                    line = 2;
                    ret.AddRangeToDetList(await _receptionNaghRepo.GetAllAsync(ret.Guid, token, tranName), system);
                    line = 3;
                    ret.AddRangeToDetList(await _receptionHavaleRepo.GetAllAsync(ret.Guid, token, tranName), system);
                    line = 4;
                    var tmpItems = await _receptionEnteghalRepo.GetAllAsync(ret.Guid, Document.Khazane, null, null, token, tranName);
                    // Ledger lines that post to the receipt's own Moein and Tafsil are dropped,
                    // and a null TafsilGuid compares as Guid.Empty; a line must differ in either
                    // account to stay in the detail list.
                    tmpItems = tmpItems?.Where(p => (p.TafsilGuid ?? Guid.Empty) != res.TafsilGuid || p.MoeinGuid != res.MoeinGuid)?.ToList();
                    ret.AddRangeToDetList<Sanad_DetBusiness>(tmpItems, system);
                    var links = await _relationShipRepo.GetAllRelatedSanadAsync(guid, Document.Khazane, token, tranName);
                    if (links != null && links.Any())
                    {
                        await ret.AddListToLinkedSanadsAsync(links, false);
                    }
                    // Ordinals are computed with WebCopy regardless of the system argument.
                    ret.ComputeOrdinal(EnSystem.WebCopy, token);
                    return ret as ReceptionBusiness;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    // Provider errors carrying these messages are turned into
                    // OperationCanceledException so callers handle a cancelled or closed
                    // connection the same way as a token cancellation.
                    if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(exp, $"The Error Line Is : {line}");
                    throw;
                }
                finally
                {
                    // A context obtained without a transaction name belongs to this call and is
                    // disposed here; a named transaction's context stays open for the caller.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync();
                    }
                }
            }
        }

        public async Task<List<Guid>> GetNotTransferedAsync(CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            Acc_ModelContext dbcontext = (Acc_ModelContext)context;
            using (JaegerMonitor jM = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    IQueryable<Reception> query = dbcontext.Receptions;
                    query = query.Where(p => p.TransferDate == null);
                    // Any() runs a separate count query before the list is fetched; when no
                    // receipt lacks a TransferDate, the result is null rather than an empty list.
                    if (query == null || !query.Any())
                    {
                        return null;
                    }
                    return await query.Select(q => q.Guid).ToListAsync(token);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(exp);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync();
                    }
                }
            }
        }

        public async Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }
            using (JaegerMonitor jM = new PacketParser.Entities.JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var context = await dbContext.GetContextAsync(tranName);
                    Acc_ModelContext dbcontext = (Acc_ModelContext)context;
                    // The transfer date is set on the Reception row with this guid; an unknown
                    // guid causes a null dereference that ends up in ret as an error.
                    var tmp = await dbcontext.Receptions.Where(x => x.Guid == filter.ObjectGuid).FirstOrDefaultAsync(token);
                    tmp.TransferDate = filter.TransferDate;
                    // Update only marks the entity as modified; nothing is written until the
                    // transaction's context is saved.
                    dbcontext.Update(tmp);
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                    ret.AddReturnedValue(exp);
                }
                return ret;
            }
        }

#if false // another version's list query (report fields and tables this model lacks); GetAllAsync of ReceptionPersistenceRepositoryBase.GetAllByFilter.cs answers the interface (ReceptionPersistenceRepositoryBase.Interface.cs)
        public async Task<List<ReceptionReportBusiness>> GetAllAsync(KhazaneFilter filter, CancellationToken token ,string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            Acc_ModelContext dbcontext = (Acc_ModelContext)context;
            int line = 0;
            using (JaegerMonitor jM = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    // Left joins from Order keep every Khazane order even without a matching
                    // Reception, Tafsil, MoeinTafsil or Moein row; when the Reception row is
                    // missing, the fields taken from auditedOject come back null.
                    var myquery = (from b in dbcontext.Order
                                   join c in dbcontext.Receptions
                                   on b.Guid equals c.Guid into d
                                   from auditedOject in d.DefaultIfEmpty()
                                   join tafsil in dbcontext.Tafsil
                                   on auditedOject.TafsilGuid equals tafsil.Guid into a
                                   from tafsil in a.DefaultIfEmpty()
                                   join moeintafsil in dbcontext.MoeinTafsil
                                   on tafsil.MoeinTafsilGuid equals moeintafsil.Guid into e
                                   from moeintafsil in e.DefaultIfEmpty()
                                   join moein in dbcontext.Moein
                                   on moeintafsil.MoeinGuid equals moein.Guid into f
                                   from moein in f.DefaultIfEmpty()
                                   where
                            (b.Type == (short)Document.Khazane) &&
                            (b.Date >= filter.DateFrom) &&
                            (b.Date <= filter.DateTo) &&
                            (filter.ChkIsAmani == false || b.IsAmani == true) &&
                            (filter.ChkIsNotAmani == false || b.IsAmani == false) &&
                            (string.IsNullOrEmpty(filter.AmniatDocInfo) || b.AmniatDocInfo.Contains(filter.AmniatDocInfo)) &&
                            (filter.ChkNoEmpty == false || ((!b.No.HasValue || b.No.Value == 0) && (!b.SanadNo.HasValue || b.SanadNo.Value == 0))) &&
                            ((((moein.Guid == null) && (filter.ChkNoMoein == true)) || (moein != null)) && ((moein.Guid == filter.MoeinGuid) || (filter.MoeinGuid == null))) &&
                             (filter.ChkIsAccepted == false || b.ServerStatus == (short)ServerStatusForClient.Deliver) &&
                                   !((filter.ChkIsNotAccepted == false && b.ServerStatus == (short)ServerStatusForClient.DeliverButBad) ||
                                     (filter.ChkIsNotAccepted == false && b.ServerStatus == (short)ServerStatusForClient.Failed) ||
                                     (filter.ChkIsNotAccepted == false && b.ServerStatus == (short)ServerStatusForClient.Temp))
                                   select new ReceptionReportBusiness
                            {
                                No = b.No,
                                SanadNo = b.SanadNo,
                                Date = b.Date,
                                UserId = dbcontext.Users.Where(p => p.UserID == b.UserId).Select(p => (int?)p.UserID).FirstOrDefault(),
                                Guid = b.Guid,
                                ChangeStatus = 0,
                                DefCurrencyValue = auditedOject.DefCurrencyValue,
                                AmniatDocInfo = b.AmniatDocInfo,
                                IsAmani = b.IsAmani,
                                MoeinGuid = auditedOject.MoeinGuid,
                                TafsilGuid = auditedOject.TafsilGuid,
                                DeliveryMessage = b.DeliveryMessage,
                                DeliveryShortMessage = b.DeliveryShortMessage,
                                ExportId = auditedOject.ExportId,
                            }).ToList();

                  
                    return myquery;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(exp, $"The Error Line Is : {line}");
                    throw;
                }
            }
        }
#endif

        public Task<ReturnedSaveFuncInfo> SaveAsync(ReceptionBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        public async Task<ReturnedSaveFuncInfo> SaveAsync(ReceptionBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }
            int line = 0;
            try
            {
                line = 1;
                // item is null in this branch, so the Guid shown in the message is always empty.
                if (item == null)
                {
                    return new ReturnedSaveFuncInfo(ReturnedState.Error, PacketParser.Utilities.GetTranslate("یافت نشد") + string.Format(" Guid:{0}", item?.Guid), "", "SaveAsync", "ReceptionPersistenceRepository.cs", 279);
                }
                line = 2;

                using (JaegerMonitor jM = new PacketParser.Entities.JaegerMonitor())
                {
                    var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                    ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                    // The mapped row carries its cheque, cash, bank and transfer lists, and is added
                    // or updated with them on the transaction's context.
                    var row = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                    ret.AddReturnedValue(await context.AddOrUpdateAsync(row, row.Guid));
                    if (ret.HasError)
                    {
                        return ret;
                    }
                    return ret;
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                // Up to two levels of inner exception messages are appended so the returned error
                // carries the provider detail, which is often only found there.
                var msg = exp.Message + "\r\n" + exp.StackTrace;
                if (exp.InnerException != null)
                {
                    msg += "\r\n InnerException:" + exp.InnerException.Message;
                    if (exp.InnerException.InnerException != null)
                    {
                        msg += "\r\n InnerException2:" + exp.InnerException.InnerException.Message;
                    }
                }

                return new ReturnedSaveFuncInfo(ReturnedState.Error, msg, "", "SaveAsync", "ReceptionPersistenceRepository.cs", 320);
            }
        }

        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName) => SetSaveResultAsync(item, token, tranName);
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }
            using (JaegerMonitor jM = new PacketParser.Entities.JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    var context = await dbContext.GetContextAsync(tranName);
                    Acc_ModelContext dbcontext = (Acc_ModelContext)context;
                    var tmp = await dbcontext.Receptions
                         .Where(x => x.Guid == item.Guid)
                         .FirstOrDefaultAsync(token);
                    if (tmp == null)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, PacketParser.Utilities.GetTranslate("برگه دریافت با شناسه") + string.Format(" Guid:{0}", item.Guid) + PacketParser.Utilities.GetTranslate("یافت نشد."), "", "SetSaveResultAsync", "ReceptionPersistenceRepository.cs", 350);
                        return ret;
                    }

                    tmp.HostRefrenced = item.HostRefrenced;
                    // A failed save marks the receipt as temporary; a successful save leaves it as
                    // Saved with IsTemp false.
                    tmp.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.Saved : ServerStatusForClient.SaveFailed;
                    tmp.DeliveryMessage = item.Message;
                    tmp.DeliveryShortMessage = item.Shortmessage;
                    tmp.IsTemp = !item.SaveResultStatus;

                    dbcontext.Update(tmp);
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                    ret.AddReturnedValue(exp);
                }
                return ret;
            }
        }

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery item, CancellationToken token, short tryCount, string tranName) => SetDeliveryAsync(item, token, tranName);
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }
            using (JaegerMonitor jM = new PacketParser.Entities.JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    var context = await dbContext.GetContextAsync(tranName);
                    Acc_ModelContext dbcontext = (Acc_ModelContext)context;
                    var tmp = await dbcontext.Receptions
                          .Where(x => x.Guid == item.Guid)
                          .FirstOrDefaultAsync(token);
                    if (tmp == null)
                    {
                        return ret.AddError(PacketParser.Utilities.GetTranslate("دریافتی با شناسه وارد شده یافت نشد.") + string.Format("\r\nGuid:{0}", item.Guid));
                    }
                    if (item.DeliveryStatus)
                    {
                        // A delivery is only fully accepted when a host reference was stored by an
                        // earlier save result; without one it is marked DeliverButBad.
                        tmp.ServerStatus = string.IsNullOrEmpty(tmp.HostRefrenced) ? ServerStatusForClient.DeliverButBad : ServerStatusForClient.Deliver;
                    }
                    else
                    {
                        tmp.ServerStatus = ServerStatusForClient.Failed;
                    }
                    tmp.DeliveryDate = item.DeliveryDate;
                    tmp.DeliveryId = item.DeliveryId;
                    tmp.DeliveryMessage = item.Message;
                    tmp.DeliveryShortMessage = item.ShortMessage;
                    // A failed delivery sets IsTemp, but a successful one never clears it, so an
                    // earlier temporary flag stays in place.
                    if (item.DeliveryStatus == false)
                    {
                        tmp.IsTemp = true;
                    }
                    dbcontext.Update(tmp);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                    ret.AddReturnedValue(exp);
                }
                return ret;
            }
        }

    }

    #endregion ReceptionRepository
}
