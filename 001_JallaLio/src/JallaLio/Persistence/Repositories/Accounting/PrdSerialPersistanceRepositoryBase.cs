/*
 * Reads and writes product serial records (PrdSerial rows) and their detail rows through an Entity
 * Framework Core context obtained per transaction name, and converts rows to and from
 * PrdSerialBusiness through a private two-way mapper. Detail rows go through a
 * PrdSerialDetailPersistenceRepository that is created in the constructor over the same
 * ContextHolder, so master and detail work can run under one transaction name. Write methods
 * require a transaction name and never dispose the context, while the read methods dispose it only
 * when no name is given. Failures are logged, and cancellation-like messages are turned into
 * OperationCanceledException.
 */
using PacketParser.BusinessLayer;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using PacketParser.BusinessLayer.Models.Product;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Products.ProductSerial;
using PacketParser.Filters;
using EntityCache.Business.Accounting;

namespace JallaLio.Persistence.Repositories.Accounting
{
    public abstract class PrdSerialPersistanceRepositoryBase : PersistenceSyncRepository<PrdSerialBusiness, PrdSerial>, IPrdSerialRepository
    {
        /// <summary>
        /// Detail repository built over the same ContextHolder; GetAsync(Guid) and both save
        /// methods pass it the same transaction name, and Dispose releases it and sets it to null.
        /// </summary>
        private PrdSerialDetailPersistenceRepositoryBase _detRepo;
        public abstract Task<IEnumerable<PrdSerialBusiness>> GetAllAsync(ProductSerialFilter filter, CancellationToken token, string tranName);
        public abstract Task<IEnumerable<PrdSerialDetailReportBusiness>> GetAllAsync(string serial, Guid? depotGuid, CancellationToken token, string tranName);

        /// <summary>
        /// Both flags report true; the PrdSerial entity carries Status and Modified fields, which
        /// RemoveRangAsync updates directly.
        /// </summary>
        public override bool HasStatus { get { return true; } }

        public override bool HasModified { get { return true; } }
        public bool IsDisposed { get; private set; }

        public override IItemAsyncMapper<PrdSerial, PrdSerialBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<PrdSerialBusiness, PrdSerial> MapToDatabase => Mapper;

        /// <summary>
        /// Single mapper instance serving both MapFromDatabase and MapToDatabase; Dispose sets it
        /// to null, after which both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public PrdSerialPersistanceRepositoryBase(ContextHolder db) : base(db)
        {
            _detRepo = new PrdSerialDetailPersistenceRepository(db);
        }

        /// <summary>
        /// Looks up the first row whose Serial equals serialNumber, without loading details. When
        /// nothing matches, the mapper receives null and returns null, so callers get null rather
        /// than an exception.
        /// </summary>
        public async Task<PrdSerialBusiness> GetAsync(string serialNumber, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor(timeout: 60000))
            {
                var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false));
                try
                {
                    var m = await dbcontext.PrdSerials.FirstOrDefaultAsync(p => p.Serial == serialNumber, token).ConfigureAwait(false);
                    return await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Provider errors whose message text matches one of these two strings are
                    // rethrown as OperationCanceledException, so callers see them as cancellation
                    // instead of a logged failure.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // With an empty transaction name the context was obtained only for this call
                    // and is disposed here; with a name it stays open so later calls under the
                    // same transaction can use it.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Loads one master row by Guid together with its detail rows, returning null before any
        /// detail query when the master is missing.
        /// </summary>
        public override async Task<PrdSerialBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor(timeout: 60000))
            {
                var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false));
                try
                {
                    var m = await dbcontext.PrdSerials.FirstOrDefaultAsync(p => p.Guid == guid, token).ConfigureAwait(false);

                    if (m == null) { return null; }

                    // Details are fetched through the detail repository with the same transaction
                    // name, before mapping, and attached only when at least one exists, so a
                    // master without details comes back with its DetList as the mapper left it.
                    var detList = await _detRepo.GetAllAsync(guid, token, tranName).ConfigureAwait(false);

                    var res = await MapFromDatabase.MapAsync(ContextGuid, m, null, tranName, token).ConfigureAwait(false);

                    if (detList?.Any() == true)
                    {
                        res.AddDetList(detList, true);
                    }

                    return res;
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
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to the overload below; tryCount does not reach it.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveByPrdGuidAsync(Guid prdGuid, short tryCount, CancellationToken token, string tranName) => RemoveByPrdGuidAsync(prdGuid, token, tranName);
        public async Task<ReturnedSaveFuncInfo> RemoveByPrdGuidAsync(Guid prdGuid, CancellationToken token, string tranName)
        {
            // A transaction name is required because nothing here calls SaveChanges or disposes
            // the context, so the removal exists only in the context kept for tranName.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using (var monitor = new JaegerMonitor(timeout: 60000))
            {
                var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false));

                try
                {
                    // پروداکت سریال
                    var prd = await dbcontext.PrdSerials.Where(x => x.ProductGuid == prdGuid).ToListAsync(token).ConfigureAwait(false);
                    // RemoveRange only marks the loaded rows as deleted in the context; zero
                    // matches simply return an empty successful result.
                    if (prd != null && prd.Any())
                    {
                        dbcontext.PrdSerials.RemoveRange(prd);
                    }

                    return new ReturnedSaveFuncInfo();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);
                }
            }
        }

        /// <summary>
        /// Idempotent: the flag is set before any release, so a second call returns at once. Errors
        /// raised while disposing the detail repository or the base are logged and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) { return; }

                IsDisposed = true;

                _detRepo?.Dispose();
                _detRepo = null;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Saves each item and its details under one named transaction, collecting every outcome in
        /// one ReturnedSaveFuncInfo instead of throwing. A null or empty sequence returns an empty
        /// result without touching the context.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdSerialBusiness> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using (var monitor = new JaegerMonitor(timeout: 60000))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (items?.Count() > 0)
                    {
                        var dbcontext = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                        foreach (var item in items)
                        {
                            // A missing Guid is assigned before mapping, so the mapped row and the
                            // detail rows saved below share the same master Guid.
                            if (item.Guid == Guid.Empty) { item.Guid = Guid.NewGuid(); }
                            var res = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(res, item.Guid).ConfigureAwait(false));
                            // The check reads the shared result, not this item's outcome alone, so
                            // once an error is recorded the details of this and later items are
                            // skipped while later master rows are still added or updated.
                            if (!ret.HasError)
                            {
                                if (item.DetList?.Any() == true)
                                {
                                    ret.AddReturnedValue(await _detRepo.SaveAsync(item.DetList, item.Guid, token, tranName).ConfigureAwait(false));
                                }
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }
        /// <summary>
        /// Saves one master row and brings its stored details in line with item.DetList. Unlike
        /// SaveRangeAsync, an exception is logged, recorded and then rethrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PrdSerialBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using (var monitor = new JaegerMonitor(timeout: 60000))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    if (item.Guid == Guid.Empty) { item.Guid = Guid.NewGuid(); }


                    var res = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);


                    var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false));
                    // The mapper copies item.Guid into res, so keying by res.Guid matches the Guid
                    // assigned above. An error here stops the method before any detail work.
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(res, res.Guid).ConfigureAwait(false));
                    if (ret.HasError) { return ret; }


                    // This is a deferred query; Any() and the Where below each run against the
                    // database rather than against a loaded list.
                    var existList = dbcontext.PrdSerialDetails.Where(q => q.MasterGuid == item.Guid);

                    if (existList != null && existList.Any())
                    {
                        // Stored details whose Guid is absent from the incoming list are deleted.
                        // Example: stored D1, D2, D3 and incoming D1, D3 removes D2. A null or
                        // empty incoming list yields no Guids, so nothing is deleted and all
                        // stored details stay.
                        var existGuidList = item.DetList?.Select(q => q.Guid)?.ToList();
                        if (existGuidList?.Any() == true)
                        {
                            var deleteList = existList.Where(q => !existGuidList.Contains(q.Guid));
                            if (deleteList != null && deleteList.Any())
                            {
                                dbcontext.PrdSerialDetails.RemoveRange(deleteList);
                            }
                        }
                    }

                    // With no incoming details the method returns after the master save and any
                    // deletions; otherwise the detail repository adds or updates the incoming rows
                    // under the same master Guid.
                    if (ret.HasError || item.DetList?.Any() != true)
                    {
                        return ret;
                    }

                    ret.AddReturnedValue(await _detRepo.SaveAsync(item.DetList?.ToList(), item.Guid, token, tranName).ConfigureAwait(false));
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Removes the detail rows that a given document (asGuid with type asType) created. Any
        /// master left with no other details is switched off: Status false, Modified now,
        /// ServerStatus NotSend.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using (var monitor = new JaegerMonitor(timeout: 60000))
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);

                var res = new ReturnedSaveFuncInfo();

                try
                {
                    var detList = await dbcontext.PrdSerialDetails.Where(x => x.DetailGuid == asGuid && x.AsType == asType).ToListAsync(token);
                    if (detList == null || !detList.Any())
                    {
                        return res;
                    }

                    // Both selections are deferred over the loaded list; Distinct ensures each
                    // master is checked once even when several removed details point at it.
                    var detListGuid = detList.Select(q => q.Guid);
                    var detMasterGuidList = detList?.Select(q => q.MasterGuid).Distinct();

                    // حذف جزییات
                    dbcontext.Set<PrdSerialDetails>().RemoveRange(detList);

                    if (detMasterGuidList != null && detMasterGuidList.Any())
                    {
                        foreach (var item in detMasterGuidList)
                        {
                            if (item != Guid.Empty)
                            {
                                // RemoveRange above is not saved yet, so the database still
                                // returns the removed rows; excluding their Guids is what lets
                                // this query see only the details that will remain. Example:
                                // master M has D1 and D2 and the document owns D1 only, so D2 is
                                // found and M is left unchanged; if it owns both, nothing is found
                                // and M is switched off.
                                var existDetRecord = await dbcontext.PrdSerialDetails.Where(x => x.MasterGuid == item && !detListGuid.Contains(x.Guid)).ToListAsync(token);
                                if (existDetRecord?.Any() != true)
                                {
                                    var master = await dbcontext.PrdSerials.FindAsync(item);
                                    // Only masters that are still active are touched, so an
                                    // already inactive master keeps its Modified and ServerStatus
                                    // values.
                                    if (master != null && master.Status)
                                    {
                                        master.Status = false;
                                        master.Modified = DateTime.Now;
                                        master.ServerStatus = ServerStatusForClient.NotSend;
                                        res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(master, master.Guid));
                                    }
                                }
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    res.AddErrorTokenIsCancelled();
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
                return res;
            }
        }

        public abstract Task<IEnumerable<PrdSerialBusiness>> GetAllWithoutDetailAsync(CancellationToken token, string tranName);

        /// <summary>
        /// Returns the Guids of rows whose ServerStatus is NotSend or SendEdit, or null (not an
        /// empty list) when there are none. Full rows are loaded and the Guids are selected in
        /// memory.
        /// </summary>
        public override async Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false));
            try
            {
                var res = await dbcontext.PrdSerials.Where(q => q.ServerStatus == ServerStatusForClient.NotSend || q.ServerStatus == ServerStatusForClient.SendEdit).ToListAsync(token).ConfigureAwait(false);
                if (res?.Any() != true)
                {
                    return null;
                }
                return res.Select(q => q.Guid).ToList();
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
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Builds suggestion entries from rows where at least one of the three TechnicalInfo fields
        /// is non-empty, returning null when no row qualifies.
        /// </summary>
        public async Task<IEnumerable<ProductSerialTechnicalInfoSuggestModel>> GetAllTechnicalSuggestionAsync(CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false));
            try
            {
                var res = await dbcontext.PrdSerials.Where(q => !string.IsNullOrEmpty(q.TechnicalInfo1) || !string.IsNullOrEmpty(q.TechnicalInfo2) || !string.IsNullOrEmpty(q.TechnicalInfo3)).ToListAsync(token).ConfigureAwait(false);
                if (res?.Any() != true) { return null; }

                // Each qualifying row produces one entry per ordinal, even for fields that are
                // empty. Example: a row with TechnicalInfo1 "A" and the others null yields (1,
                // "A"), (2, null) and (3, null). The final list holds all ordinal 1 entries first,
                // then ordinal 2, then ordinal 3.
                var q1 = res.Select(q => new ProductSerialTechnicalInfoSuggestModel()
                {
                    Ordinal = 1,
                    Value = q.TechnicalInfo1
                });


                var q2 = res.Select(q => new ProductSerialTechnicalInfoSuggestModel()
                {
                    Ordinal = 2,
                    Value = q.TechnicalInfo2
                });

                var q3 = res.Select(q => new ProductSerialTechnicalInfoSuggestModel()
                {
                    Ordinal = 3,
                    Value = q.TechnicalInfo3
                });


                var final = new List<ProductSerialTechnicalInfoSuggestModel>();
                if (q1?.Any() == true) { final.AddRange(q1); }
                if (q2?.Any() == true) { final.AddRange(q2); }
                if (q3?.Any() == true) { final.AddRange(q3); }

                return final;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Implemented by subclasses; GetAllAsync(string, ...) below calls it with a null filter
        /// and then filters by serial in memory, passing a null result through as null.
        /// </summary>
        public abstract Task<IEnumerable<PrdSerialReportBusiness>> GetAllModelAsync(ProductSerialFilter filter, CancellationToken token, string tranName);
        /// <summary>
        /// The serial rows whose serial is the given one (every row for an empty serial).
        /// </summary>
        public async Task<IEnumerable<PrdSerialReportBusiness>> GetAllAsync(string serial, CancellationToken token, string tranName) =>
            (await GetAllModelAsync(null, token, tranName).ConfigureAwait(false))?
                .Where(q => string.IsNullOrEmpty(serial) || q.Serial == serial).ToList();

        /// <summary>
        /// Converts between the business model and the database row in both directions, always
        /// returning completed tasks. A null source gives null, and a supplied destination is
        /// filled in place instead of being replaced.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdSerialBusiness, PrdSerial>, IItemAsyncMapper<PrdSerial, PrdSerialBusiness>
        {

            public Task<PrdSerial> MapAsync(string contextGuid, PrdSerialBusiness source, PrdSerial destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult<PrdSerial>(default);
                    }

                    destination ??= new PrdSerial();

                    destination.ProductGuid = source.ProductGuid;
                    destination.Serial = source.Serial;
                    destination.GarrantyCode = source.GarrantyCode;
                    // An empty guarantee code is stored as null, so the column holds either null
                    // or a non-empty value; the reverse direction copies it back as is.
                    if (string.IsNullOrEmpty(destination.GarrantyCode))
                    {
                        destination.GarrantyCode = null;
                    }
                    destination.StartDate = source.StartDate;
                    destination.EndDate = source.EndDate;
                    destination.ProductGuid = source.ProductGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    // A null HostRefrenced becomes an empty string on the way to the database, and
                    // the reverse mapping does the same, so neither side ends up with null.
                    destination.HostRefrenced = source.HostRefrenced ?? "";
                    destination.IsTransfer = source.IsTransfer;
                    destination.Status = source.Status;
                    destination.TechnicalInfo1 = source.TechnicalInfo1;
                    destination.TechnicalInfo2 = source.TechnicalInfo2;
                    destination.TechnicalInfo3 = source.TechnicalInfo3;
                    destination.InsertDate = source.InsertDate;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<PrdSerialBusiness> MapAsync(string contextGuid, PrdSerial source, PrdSerialBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult<PrdSerialBusiness>(default);
                    }

                    destination ??= new PrdSerialBusiness(contextGuid);
                    // Set explicitly because a destination passed in by the caller may carry a
                    // different context Guid.
                    destination.ContextGuid = contextGuid;

                    destination.ProductGuid = source.ProductGuid;
                    destination.Serial = source.Serial;
                    destination.GarrantyCode = source.GarrantyCode;
                    destination.StartDate = source.StartDate;
                    destination.EndDate = source.EndDate;


                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = (source.ServerStatus);
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced ?? "";
                    destination.IsTransfer = source.IsTransfer;
                    destination.Status = source.Status;
                    destination.TechnicalInfo1 = source.TechnicalInfo1;
                    destination.TechnicalInfo2 = source.TechnicalInfo2;
                    destination.TechnicalInfo3 = source.TechnicalInfo3;
                    destination.InsertDate = source.InsertDate;


                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// List mapping is delegated to MapperUtilities with this instance as the per-item
            /// mapper; the 20 is passed through unchanged.
            /// </summary>
            public Task<List<PrdSerial>> MapListAsync(string contextGuid, IEnumerable<PrdSerialBusiness> source, List<PrdSerial> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<PrdSerialBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdSerial> source, List<PrdSerialBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
