/*
 * Reads and writes instalment rows (AghsatM) through an Entity Framework context and converts them
 * to and from AghsatMBusiness objects with a nested two-way mapper. Each method asks dbContext for
 * a context keyed by the transaction name. When that name is null or empty, the method owns the
 * context and disposes it in its finally block; otherwise the context belongs to the caller's
 * transaction and stays open. Query methods hand their rows to MapFromDatabase, while SaveAsync
 * maps through MapToDatabase and passes the entity to AddOrUpdateAsync. Exceptions whose message
 * matches a cancellation or closed-connection text are rethrown as OperationCanceledException, and
 * most other exceptions are logged and rethrown.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Aghsat;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Core.Repository.Accounting.Aghsat;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Aghsat
{
    /// <summary>
    /// Abstract repository for instalment rows. Subclasses can replace the virtual methods, which
    /// include GetAllAsync, GetSummaryAsync and the reception and delay operations.
    /// </summary>
    public abstract class AghsatMPersistanceRepositoryBase : PersistenceSyncRepository<AghsatMBusiness, AghsatM>, IAghsatMRepository
    {
        #region properties

        /// <summary>
        /// Set once by Dispose so that a second Dispose call returns early instead of tearing down
        /// the base repository again.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Both mapping directions return the same MapperClass instance, because that class
        /// implements both mapper interfaces. After Dispose, Mapper is null, so both properties
        /// return null.
        /// </summary>
        public override IItemAsyncMapper<AghsatM, AghsatMBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<AghsatMBusiness, AghsatM> MapToDatabase
        {
            get { return Mapper; }
        }

        /// <summary>
        /// One mapper per repository instance. It holds no state of its own, so sharing it between
        /// calls and directions is enough.
        /// </summary>
        private MapperClass Mapper { get; set; } = new MapperClass();

        #endregion


        public AghsatMPersistanceRepositoryBase(ContextHolder db) : base(db)
        {
        }

        #region Dispose

        /// <summary>
        /// The flag is set before the base teardown runs, so a failure inside base.Dispose still
        /// leaves the repository marked as disposed. Such a failure is logged and not propagated to
        /// the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Works out the next Id2 as the largest stored Id2 plus one. For example, if the highest
        /// row has Id2 41 the result is 42, and an empty table gives 0 + 1 = 1. No row is written
        /// or reserved here.
        /// </summary>
        public async Task<int> NextId2Async(CancellationToken token, string tranName)
        {
            var context2 = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var context = (Acc_ModelContext)context2;
            using (var op = new JaegerMonitor())
            {
                try
                {
                    // Sorting descending and taking one row yields the row with the highest Id2,
                    // or null when the table has no rows, so SingleOrDefault cannot see more than
                    // one element.
                    var entity = await (from x in context.AghsatM
                                        orderby x.Id2 descending
                                        select x).Take(1).SingleOrDefaultAsync(token).ConfigureAwait(false);
                    return (entity?.Id2 ?? 0) + 1;
                }
                catch (ThreadAbortException)
                {
                    // Thread aborts and cancellations pass straight through without being logged.
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Provider errors are recognised only by their message text. Two known texts
                    // are turned into a plain OperationCanceledException, so callers deal with a
                    // single cancellation type; the original exception is not attached to the new
                    // one.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Only a context that this method obtained without a transaction name is
                    // disposed. A transaction's context must stay alive for the later calls in
                    // that transaction.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// The first instalment of the group, or null when the group has none.
        /// </summary>
        public async Task<AghsatMBusiness> GetByGroupGuidAsync(Guid groupGuid, CancellationToken token, string tranName) =>
            (await GetAllByGroupGuidAsync(groupGuid, token, tranName).ConfigureAwait(false))?.FirstOrDefault();

        /// <summary>
        /// Returns every instalment of one group. The query has no ordering, so rows come back in
        /// whatever order the database returns them, and GetByGroupGuidAsync takes the first of
        /// those.
        /// </summary>
        public async Task<IEnumerable<AghsatMBusiness>> GetAllByGroupGuidAsync(Guid groupGuid, CancellationToken token,
            string tranName)
        {
            var context2 = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var context = (Acc_ModelContext)context2;
            try
            {
                var enity = from q in context.AghsatM
                            where q.GuidGroup == groupGuid
                            select q;
                // The query is passed to the mapper without being materialised. The await
                // completes inside the try block, so an owned context is disposed only after
                // mapping has finished.
                return await MapFromDatabase.MapListAsync(ContextGuid, enity, null, tranName, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns unpaid instalments. Here, unpaid means ReceptionGuid is null or Guid.Empty; the
        /// mapper stores Guid.Empty as null, and the query checks both values.
        /// </summary>
        public async Task<List<AghsatMBusiness>> GetAllNotPayedAsync(Guid? hGuid,
            HesabType? hesabType, CancellationToken token, string tranName)
        {
            var context2 = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var context = (Acc_ModelContext)context2;
            using (var op = new JaegerMonitor())
            {
                try
                {
                    // Include loads each row's Groups navigation together with the row.
                    var entity = from q in context.AghsatM
                                 .Include(q=>q.Groups).Where(q=>q.ReceptionGuid==null || q.ReceptionGuid==Guid.Empty)
                                 select q;
                    // When hGuid has no value, no tafsil filter is added and every unpaid
                    // instalment is returned.
                    if (hGuid.HasValue)
                    {

                        entity = entity.Where(q => q.Groups.TafsilGuid == hGuid.Value);
                    }
                    // The rows are materialised with ToListAsync before mapping, so mapping works
                    // on an in-memory list rather than a live query.
                    return await MapFromDatabase.MapListAsync(ContextGuid, await entity.ToListAsync(token).ConfigureAwait(false), null,
                        tranName, token).ConfigureAwait(false);

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a filtered query, projects it straight into business objects inside the database
        /// query (without the mapper), then applies the status filter and sorting in memory. It
        /// returns null rather than an empty sequence when nothing matches or when cancellation is
        /// seen before the projection runs.
        /// </summary>
        public virtual async Task<IEnumerable<AghsatMBusiness>> GetAllAsync(CancellationToken token,
            AghsatMFilter filter, string tranName)
        {
            var context2 = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var context = (Acc_ModelContext)context2;
            using (var op = new JaegerMonitor())
            {
                try
                {
                    // Receptions and Groups are included because the filters and the projection
                    // below read through the Groups navigation.
                    IQueryable<AghsatM> entity = context.AghsatM.Include(q => q.Receptions).Include(q=>q.Groups);

                    if (filter != null)
                    {
                        // With a filter present, cancellation is checked before any conditions are
                        // added. Without a filter, the check at the Any step below covers it.
                        token.ThrowIfCancellationRequested();

                        // A PardakhtType of 0 means no payment-type restriction.
                        if (filter.PardakhtType != 0)
                        {
                            entity = entity?.Where(q => q.TypePardakht == filter.PardakhtType);
                        }
                        // A null or Guid.Empty value for any of the Guid filters means that filter
                        // is skipped, not that it matches empty values.
                        if (filter.CusGroupGuid != null && filter.CusGroupGuid != Guid.Empty)
                            entity = entity?.Where(q => q.Groups.Tafsils.Customer.GroupGuid == filter.CusGroupGuid);

                        if (filter.ReceptionGuid != null && filter.ReceptionGuid != Guid.Empty)
                            entity = entity?.Where(q => q.ReceptionGuid == filter.ReceptionGuid);

                        if (filter.GroupGuid != null && filter.GroupGuid != Guid.Empty)
                            entity = entity?.Where(q => q.GuidGroup == filter.GroupGuid);

                        if (filter.TafsilGuid != null && filter.TafsilGuid != Guid.Empty)
                            entity = entity.Where(q => q.Groups.TafsilGuid == filter.TafsilGuid);

                        // The list filter becomes an IN-style condition on the group's TafsilGuid.
                        // An empty list is skipped in the same way as a null list.
                        if (filter.TafsilGuidList != null && filter.TafsilGuidList.Any())
                            entity = entity?.Where(q => filter.TafsilGuidList.Contains(q.Groups.TafsilGuid));

                        // DateFrom and DateTo both compare inclusively on the due date
                        // (DateSarResid). Either bound can be given alone.
                        if (filter.DateFrom != null)
                            entity = entity?.Where(q => q.DateSarResid >= filter.DateFrom);

                        if (filter.DateTo != null)
                            entity = entity?.Where(q => q.DateSarResid <= filter.DateTo);
                    }
                    // Any runs a separate synchronous query before the projection. When it finds
                    // no rows, or the token is already cancelled, the caller receives null instead
                    // of an exception or an empty list.
                    if (token.IsCancellationRequested || entity == null || !entity.Any())
                    {
                        return null;
                    }

                    // AghsatStatus is worked out inside the query. If Status is false the
                    // instalment is Removed. Otherwise, if there is no reception or ReceptionSum
                    // is at most 0, it is NotRecieved; otherwise it is Recieved. For example,
                    // Status true with ReceptionGuid set and ReceptionSum 0 gives NotRecieved.
                    // Rows are marked Synced because they come straight from the store.
                    var lst = await entity.Select(p => new AghsatMBusinessWithEmptyConstructor
                    {
                        Status = p.Status,
                        ContextGuid = ContextGuid,
                        DateSarResid = p.DateSarResid,
                        DeliveryDate = p.DeliveryDate,
                        DeliveryId = p.DeliveryId,
                        DeliveryMessage = p.DeliveryMessage,
                        DeliveryShortMessage = p.DeliveryShortMessage,
                        Description = p.Description,
                        Guid = p.Guid,
                        HostRefrenced = p.HostRefrenced,
                        Modified = p.Modified,
                        Price = p.Price,
                        ServerStatus = p.ServerStatus,
                        TafsilCode = p.Groups.Tafsils.Code.ToString(),
                        FullName = p.Groups.Tafsils.Name,
                        ReceptionGuid = p.ReceptionGuid,
                        ReceptionDateM = p.ReceptionDateM,
                        ReceptionSum = p.ReceptionSum,
                        AghsatStatus = !p.Status ? EnAghsatMStatus.Removed :
                            (p.ReceptionGuid == Guid.Empty || p.ReceptionGuid == null || p.ReceptionSum <= 0) ? EnAghsatMStatus.NotRecieved : EnAghsatMStatus.Recieved,
                        Date = p.Date,
                        GuidGroup = p.GuidGroup,
                        Id2 = p.Id2,
                        Mounth = p.Mounth,
                        TypePardakht = p.TypePardakht,
                        CustomerFirstNumber = p.Groups.Tafsils.TafsilNumber.FirstOrDefault().CalcedNumber.ToString(),
                        UserName = p.Groups.CashierItem.Name,
                        ChangeStatus = PacketParser.Entities.EntityChangeSt.Synced,
                        VajhEltezam = p.VajhEltezam,
                        SanadNo = p.SanadNo,
                        CreditMoeinGuid = p.CreditMoeinGuid,
                        CreditTafsilGuid = p.CreditTafsilGuid,
                        RasGiriType = p.RasGiriType,
                        VajhEltezamModified = p.VajhEltezamModified
                    }).ToListAsync(token).ConfigureAwait(false);
                    // Checked again after the round trip, so a cancellation during the query
                    // surfaces as an exception rather than a partial result.
                    token.ThrowIfCancellationRequested();
                    // The status filter runs in memory because AghsatStatus exists only in the
                    // projection. A null Status keeps every status.
                    if (filter?.Status != null)
                    {
                        lst = lst?.Where(p => p.AghsatStatus == filter.Status.Value).ToList();
                    }
                    // Returns a deferred OrderBy over the in-memory list. Sorting happens when the
                    // caller enumerates it, which is safe after the context is disposed because
                    // the list no longer depends on the context.
                    return lst?.OrderBy(o => o.DateSarResidSh);

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }


        /// <summary>
        /// Looks up one instalment by its Id2 and returns null when no row matches. The mapper is
        /// called only for a found row.
        /// </summary>
        public async Task<AghsatMBusiness> GetAsync(int id2,
            CancellationToken token, string tranName)
        {
            var context2 = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            var context = (Acc_ModelContext)context2;
            try
            {
                var entity =
                    await context.AghsatM.FirstOrDefaultAsync(p => p.Id2 == id2, token)
                        .ConfigureAwait(false);
                if (entity == null)
                    return null;
                var item =
                    await MapFromDatabase.MapAsync(ContextGuid, entity, null, tranName, token).ConfigureAwait(false);
                return item;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Requires a transaction name and throws ArgumentNullException before the try block, so
        /// that failure is not logged. With a name always present, the context belongs to the
        /// transaction and is never disposed here.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(AghsatMBusiness item,
            CancellationToken token, string tranName)
        {
            using var op = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                var context2 = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                var context = (Acc_ModelContext)context2;
                // The business item is mapped to a new entity, and its Guid is passed as the key,
                // so AddOrUpdateAsync can choose between insert and update. Its result is recorded
                // in the returned info.
                var entity = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token)
                    .ConfigureAwait(false);
                ret.AddReturnedValue(
                    await context.AddOrUpdateAsync(entity, entity.Guid).ConfigureAwait(false));
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Unlike the query methods, no message-based translation to cancellation happens
                // here. Every other exception is logged and rethrown.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                throw;
            }
        }

        /// <summary>
        /// Counts a tafsil's unpaid instalments, using the same unpaid rule as GetAllNotPayedAsync
        /// (ReceptionGuid null or Guid.Empty). The count runs synchronously inside this async
        /// method.
        /// </summary>
        public async Task<int> GetCountByHGuidAsync(Guid tafsilGuid, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                return context.AghsatM.Include(q=>q.Groups).Count(q => q.Groups.TafsilGuid == tafsilGuid &&
                                                                       (q.ReceptionGuid == null ||
                                                                        q.ReceptionGuid == Guid.Empty));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        public Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public virtual async Task<IEnumerable<AghsatMSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2,
            CancellationToken token, string tranName)
        {

            return null;
        }

        public virtual Task<IEnumerable<AghsatMDelayModel>> GetAllDelayedInstallmentsAsync(
            AghsatMDelayedConfig config, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public virtual Task<ReturnedSaveFuncInfo> UpdateReceptionInfoAsync(Guid? receptionGuid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the penalty relief on one instalment and reports the outcome through the returned
        /// info instead of throwing. A missing row returns an empty result, a cancellation is
        /// recorded as a cancelled-token error, and any other failure is logged and added to the
        /// result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdatePenaltyReliefAsync(Guid guid, decimal penaltiRelief,
            CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            // Declared outside the try block so the finally block can reach it. It stays null if
            // getting the context fails, which is why disposal is null-guarded.
            Acc_ModelContext context = null;
            try
            {
                var context2 = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                context = (Acc_ModelContext)context2;
                // FindAsync looks the row up by primary key, so guid must be the entity's key
                // value.
                var item = await context.AghsatM.FindAsync(guid).ConfigureAwait(false);
                if (item == null)
                {
                    return res;
                }
                item.PenaltyRelief = penaltiRelief;
                // Marking the row NotSentToServer and stamping Modified with local time flags the
                // change for later sending.
                item.ServerStatus = PacketParser.Entities.ServerStatusForClient.NotSentToServer;
                item.Modified = DateTime.Now;
                // Update only marks the entity as changed. Without a transaction name the row is
                // saved here; otherwise it is written when the transaction's context is saved.
                context.Update(item);
                if (string.IsNullOrEmpty(tranName))
                    await context.SaveChangesAsync(token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName) && context != null)
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
            return res;
        }
        #endregion

        /// <summary>
        /// Two-way mapper between the stored entity and the business object. It also normalises
        /// reception data on the way to the database, so that queries can tell paid from unpaid
        /// rows.
        /// </summary>
        public class MapperClass : IItemAsyncMapper<AghsatMBusiness, AghsatM>, IItemAsyncMapper<AghsatM, AghsatMBusiness>
        {
            #region Mapping

            /// <summary>
            /// Maps a business object to an entity, filling the given destination or a new one, and
            /// returns null for a null source. Two values are read through async getters on the
            /// business object, which is why this direction is truly asynchronous.
            /// </summary>
            public async Task<AghsatM> MapAsync(string contextGuid, AghsatMBusiness source, AghsatM destination = null,
            string tranName = "", CancellationToken token = default)
            {
                
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new AghsatM();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Id2 = source.Id2;
                    destination.Description = source.Description;
                    destination.DateSarResid = source.DateSarResid;
                    destination.Date = source.Date;
                    // A reception Guid of Guid.Empty is stored as null, so an empty Guid and a
                    // missing reception end up as the same stored value.
                    destination.ReceptionGuid = (source.ReceptionGuid ?? Guid.Empty) == Guid.Empty ? null : source.ReceptionGuid;
                    // The price comes from GetPrice() on the business object, not from its Price
                    // property.
                    destination.Price = source.GetPrice();
                    destination.TypePardakht = source.TypePardakht;
                    destination.Mounth = source.Mounth;
                    destination.GuidGroup = Guid.Parse(source.GuidGroup.ToString().ToUpper());
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // Metadata is serialised to text, and a missing metadata object is stored as
                    // an empty string, not null.
                    destination.MetaData = source.MetaData?.ToString(false) ?? "";
                    destination.RasGiriType = source.RasGiriType;
                    destination.VajhEltezam = source.VajhEltezam;
                    destination.SanadNo = source.SanadNo;
                    destination.VajhEltezamModified = source.VajhEltezamModified;
                    destination.PenaltyRelief = source.PenaltyRelief;
                    // DateUtc is derived from Date. DateTime.ToUniversalTime treats a value whose
                    // Kind is Unspecified as local time.
                    destination.DateUtc = destination.Date.ToUniversalTime();
                    // The credit account Guids are fetched asynchronously from the business object
                    // before being stored.
                    destination.CreditMoeinGuid = Guid.Parse((await source.GetCreditMoeinGuidAsync(token).ConfigureAwait(false)).ToString().ToUpper());
                    destination.CreditTafsilGuid = Guid.Parse((await source.GetCreditTafsilGuidAsync(token).ConfigureAwait(false)).ToString().ToUpper());
                    // ReceptionSum and ReceptionDateM are kept only when a reception exists. For
                    // example, a null ReceptionGuid with ReceptionSum 500 stores 0 and a null
                    // date, which keeps the stored amounts consistent with the unpaid checks.
                    destination.ReceptionSum = (source?.ReceptionGuid ?? Guid.Empty) != Guid.Empty ? source.ReceptionSum : 0;
                    destination.ReceptionDateM = (source?.ReceptionGuid ?? Guid.Empty) != Guid.Empty ? source.ReceptionDateM : null;
                    return destination;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Maps an entity to a business object. The work is synchronous, and the result is
            /// wrapped with Task.FromResult. ContextGuid is set even on a supplied destination, and
            /// ChangeStatus is set to Synced because the data comes from the store.
            /// </summary>
            public Task<AghsatMBusiness> MapAsync(string contextGuid, AghsatM source,
            AghsatMBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }


                    if (destination == null)
                        destination = new AghsatMBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Id2 = source.Id2;
                    destination.Description = source.Description;
                    destination.DateSarResid = source.DateSarResid;
                    destination.Date = source.Date;
                    destination.ReceptionGuid = source.ReceptionGuid;
                    destination.Price = source.Price;
                    destination.TypePardakht = source.TypePardakht;
                    destination.Mounth = source.Mounth;
                    destination.GuidGroup = source.GuidGroup;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.ChangeStatus = PacketParser.Entities.EntityChangeSt.Synced;
                    // The stored metadata text is parsed back from JSON into AghsatMMetaData.
                    destination.MetaData = source.MetaData.FromJson<AghsatMMetaData>();
                    destination.RasGiriType = source.RasGiriType;
                    destination.VajhEltezam = source.VajhEltezam;
                    destination.DateUtc = source.DateUtc;
                    destination.SanadNo = source.SanadNo;
                    destination.VajhEltezamModified = source.VajhEltezamModified;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.ReceptionSum = source.ReceptionSum;
                    destination.ReceptionDateM = source.ReceptionDateM;
                    destination.PenaltyRelief = source.PenaltyRelief;

                    return Task.FromResult(destination);

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// List mapping hands the source list and this mapper instance to MapperUtilities. The
            /// reverse-direction overload below works the same way.
            /// </summary>
            public Task<List<AghsatM>> MapListAsync(string contextGuid, IEnumerable<AghsatMBusiness> source,
            List<AghsatM> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities
                    .MapListAsync<AghsatMBusiness, AghsatM>(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<AghsatMBusiness>> MapListAsync(string contextGuid, IEnumerable<AghsatM> source,
            List<AghsatMBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities
                    .MapListAsync<AghsatM, AghsatMBusiness>(source, contextGuid, this, destination, tranName, 20);
            }

            #endregion
        }
    }

    
}
