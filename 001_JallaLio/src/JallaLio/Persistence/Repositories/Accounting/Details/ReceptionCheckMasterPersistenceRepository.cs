/*
 * Stores and reads received cheques through an Entity Framework context, on top of a generic
 * master repository. Subclasses supply the basic queries: the full list optionally narrowed by
 * tafsil, a single item by Guid, and a report. On top of those, this class adds a next-number
 * lookup, in-memory filtering, a save that keeps existing metadata, a lookup by cheque number, and
 * a nested mapper that converts between business objects and entities in both directions. Each
 * database method gets its context by transaction name and disposes it itself only when no name is
 * given. Errors whose message signals a cancelled or closed connection become
 * OperationCanceledException; other errors are logged and rethrown.
 */
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting.Details;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using PacketParser.Mapping;
using PacketParser.Utility;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;

namespace JallaLio.Persistence.Repositories.Accounting.Details
{
    /// <summary>
    /// Abstract because the list, single-item and report queries are left to subclasses; the filter
    /// overload of GetAllAsync and SaveAsync both depend on them.
    /// </summary>
    internal abstract class ReceptionCheckMasterPersistenceRepository : PersistenceMasterRepository<ReceptionCheckBusiness, ReceptionCheck>, IReceptionCheckRepository
    {

        /// <summary>
        /// Tracks this class's own disposal separately from the base class, so Dispose can return
        /// early on a repeated call.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Reports disposed when either this class or the base has been disposed; `new` hides the
        /// base property rather than overriding it.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// The filter overload below calls this and passes the filter's TafsilGuid, or null when
        /// there is no filter, so an implementation may narrow the query early.
        /// </summary>
        public abstract Task<IEnumerable<ReceptionCheckReportBusiness>> GetAllAsync(CancellationToken token, string tranName, Guid? tafsilGuid);
        /// <summary>
        /// SaveAsync calls this once per incoming item to fetch the stored copy before saving.
        /// </summary>
        public abstract Task<ReceptionCheckBusiness> GetAsync(Guid guid, CancellationToken token, string tranName);
        public abstract Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, CancellationToken token, string tranName);
        public ReceptionCheckMasterPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// بدست آوردن شماره نوبت بعدی برای دسته چک
        /// </summary>
        public async Task<string> NextPoshtNomreAsync(int checkCount, CancellationToken token, string tranName)
        {
            // With a transaction name the context belongs to that transaction and must stay open;
            // without one it is created for this call and released in the finally block.
            BaseModelContext tempContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext context = (Acc_ModelContext)tempContext;
            using (new JaegerMonitor())
            {
                try
                {
                    // Sorts by PoshtNomreh descending and takes at most one row, so
                    // SingleOrDefaultAsync yields null on an empty table instead of throwing.
                    var maxResult = await context.ReceptionCheck.OrderByDescending(x => x.PoshtNomreh).Take(1).SingleOrDefaultAsync(token).ConfigureAwait(false);
                    // If the highest stored value is 41, this returns "42"; on an empty table the
                    // null falls back to 0 and the result is "1".
                    return ((maxResult?.PoshtNomreh ?? 0) + 1).ToString();
                }
                catch (ThreadAbortException)
                {
                    // Rethrown as is, so that aborts and cancellations are neither logged nor
                    // rewritten by the general handler below.
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Provider errors are recognised by their message text and turned into a
                    // cancellation, which callers treat like any other cancel; these are not
                    // logged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Disposes only the context this call created; a transaction's context is left
                    // for its owner.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        ///  آوردن تمام گیرنده ها
        /// </summary>
        public async Task<IEnumerable<ReceptionCheckReportBusiness>> GetAllAsync(ReceptionChequeFilter filter, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Loads the full list first; every other filter below is then applied in
                    // memory, not in the database query.
                    var res = await GetAllAsync(token, tranName, filter?.TafsilGuid).ConfigureAwait(false);
                    // Checks after the load so that a cancellation during loading stops the call
                    // before any filtering.
                    token.ThrowIfCancellationRequested();
                    // A null filter returns the loaded list unchanged.
                    if (filter != null)
                    {
                        if (filter.Status != null)
                        {
                            // Each Where is deferred LINQ over IEnumerable, so the predicates run
                            // only when the caller enumerates the result. That happens outside
                            // this try block, and each predicate reads the filter object as it is
                            // at that moment.
                            res = res.Where(q => q.Status == filter.Status);
                        }
                        if (!string.IsNullOrEmpty(filter.Number))
                        {
                            res = res.Where(q => q.Number == filter.Number);
                        }
                        if (filter.DateFrom != null)
                        {
                            res = res.Where(q => q.Date >= filter.DateFrom.Value);
                        }
                        if (filter.DateTo != null)
                        {
                            res = res.Where(q => q.Date <= filter.DateTo.Value);
                        }
                        // A PoshtNomre of 0 means the caller set no value, so that filter is
                        // skipped.
                        if (filter.PoshtNomre != 0)
                        {
                            res = res.Where(q => q.PoshtNomreh == filter.PoshtNomre);
                        }
                        // A null or empty Guid counts as no filter; the same rule holds for
                        // MasterGuid, DebitTafsilGuid and PlaceGuid.
                        if (filter.TafsilGuid != null && filter.TafsilGuid != Guid.Empty)
                        {
                            res = res.Where(q => q.TafsilGuid == filter.TafsilGuid);
                        }

                        if (filter.MasterGuid != null && filter.MasterGuid != Guid.Empty)
                        {
                            res = res.Where(q => q.MasterGuid == filter.MasterGuid);
                        }
                        if (filter.MasterDateFrom.HasValue)
                        {
                            // Both reception-date bounds also drop cheques with no MasterGuid, so
                            // unlinked cheques never pass a date-range filter.
                            res = res.Where(q => q.MasterGuid != null && q.ReceptionDate >= filter.MasterDateFrom);
                        }
                        if (filter.MasterDateTo.HasValue)
                        {
                            res = res.Where(q => q.MasterGuid != null && q.ReceptionDate <= filter.MasterDateTo);
                        }
                        if ((filter?.DebitTafsilGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            res = res?.Where(q => q.DebitTafsilGuid != null && q.DebitTafsilGuid == filter.DebitTafsilGuid);
                        }
                        // A null IsSayadiRegistered means either state is allowed; otherwise only
                        // exact matches are kept.
                        if (filter?.IsSayadiRegistered != null)
                        {
                            res = res?.Where(q => q.SayadiRegistered == filter.IsSayadiRegistered.Value);
                        }
                        if ((filter?.PlaceGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            res = res?.Where(q => (q.PlaceGuid != null && q.PlaceGuid.Value == filter.PlaceGuid));
                        }
                        if (filter.IsPersonal != null)
                        {
                            res = res?.Where(q => q.Personal == filter.IsPersonal.Value);
                        }
                    }
                    // Checked again before returning, though no further work happens here because
                    // the filtering is still deferred.
                    token.ThrowIfCancellationRequested();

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
            }
        }

        /// <summary>
        /// Safe to call repeatedly because the flag is checked first. Clearing Mapper makes
        /// MapFromDatabase and MapToDatabase return null afterwards, and any error is logged rather
        /// than thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Prepares each item and then hands the whole set to the base save. Failures are logged
        /// and recorded in the returned info instead of being thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<ReceptionCheckBusiness> items, Guid masterGuid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list skips the preparation loop but is still passed to the base
                // save.
                if (items?.Any() == true)
                {
                    foreach (var item in items)
                    {
                        // Each item costs one separate read, used only to recover stored metadata.
                        var currentItem = await GetAsync(item.Guid, token, tranName).ConfigureAwait(false);
                        // Incoming metadata wins; the stored value is copied only when the
                        // incoming item has none.
                        if (currentItem?.MetaData != null && item.MetaData == null)
                        {
                            item.MetaData = currentItem.MetaData;
                        }
                        // Every saved item is stamped as synced, and Modified gets the local
                        // server time, overwriting whatever the caller sent.
                        item.ServerStatus = ServerStatusForClient.Synced;
                        item.Modified = DateTime.Now;
                    }
                }
                res.AddReturnedValue(await base.SaveAsync(items, masterGuid, token, tranName).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Returns the first cheque with the given number; a null status matches any status, and a
        /// number that matches nothing returns null.
        /// </summary>
        public async Task<ReceptionCheckBusiness> GetAsync(string number, CancellationToken token, ENUMCheck? status, string tranName)
        {
            BaseModelContext tempContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext context = (Acc_ModelContext)tempContext;
            try
            {
                // With several matches, FirstOrDefaultAsync picks one without an explicit
                // ordering.
                var item = await context.ReceptionCheck.FirstOrDefaultAsync(q => q.Number == number && (status == null || q.Status == status.Value), token).ConfigureAwait(false);
                if (item == null)
                    return null;
                // Passes null as destination, so the mapper creates a new business object bound to
                // this repository's ContextGuid.
                return await MapFromDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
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
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        #region mapper
        /// <summary>
        /// One instance serves both mapping directions, because the nested class implements both
        /// interfaces.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<ReceptionCheck, ReceptionCheckBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<ReceptionCheckBusiness, ReceptionCheck> MapToDatabase => Mapper;

        private class mapper : IItemAsyncMapper<ReceptionCheckBusiness, ReceptionCheck>, IItemAsyncMapper<ReceptionCheck, ReceptionCheckBusiness>
        {
            #region MapToDatabase
            /// <summary>
            /// Copies business fields onto a new or supplied entity; a null source yields null and
            /// leaves any supplied destination untouched.
            /// </summary>
            public Task<ReceptionCheck> MapAsync(string contextGuid, ReceptionCheckBusiness source, ReceptionCheck destination = default, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source is null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination is null)
                        {
                            destination = new ReceptionCheck();
                        }
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.BankName = source.BankName;
                        destination.Date = source.Date;
                        destination.Status = source.Status;
                        destination.MasterGuid = source.MasterGuid;
                        destination.A2re_PardazandeTafsilGuid = source.A2re_PardazandeTafsilGuid;
                        destination.A2re_PardazandeMoeinGuid = source.A2re_PardazandeMoeinGuid;
                        destination.A2re_ReceptionDate = source.A2re_ReceptionDate;
                        destination.Aval2re = source.Aval2re;
                        // A null description is stored as an empty string, so reading it back
                        // gives "" rather than null.
                        destination.Description = source.Description ?? "";
                        destination.HesabNum = source.HesabNum;
                        destination.Number = source.Number;
                        destination.Personal = source.Personal;
                        destination.PoshtNomreh = source.PoshtNomreh;
                        destination.Price = source.Price;
                        destination.ServerStatus = source.ServerStatus;
                        destination.UserGuid = source.UserGuid;
                        destination.IsEnteghali = source.IsEnteghali;
                        destination.DebitMoeinGuid = source.DebitMoeinGuid;
                        destination.DebitTafsilGuid = source.DebitTafsilGuid;
                        destination.CreditA2reMoeinGuid = source.CreditA2reMoeinGuid;
                        destination.CreditA2reTafsilGuid = source.CreditA2reTafsilGuid;
                        destination.SanadNo = source.SanadNo;

                        destination.SayadiName = source.SayadiName;
                        destination.SayadiIdentity = source.SayadiIdentity;
                        // The text national code is parsed into a long; null or non-numeric text
                        // stores 0. For example, "0012345678" is stored as 12345678 and reads back
                        // as "12345678", losing the leading zeros.
                        destination.SayadiNationalCode = long.TryParse(source.SayadiNationalCode, out var sayadiNationalCode) ? sayadiNationalCode : 0;
                        // Metadata is stored as a JSON string and restored by FromJson when
                        // reading.
                        destination.MetaData = source.MetaData.ToStringJson();
                        destination.SayadiRegistered = source.SayadiRegistered;

                        destination.Ordinal = source.Ordinal;
                        destination.VisitorGuid = source.VisitorGuid;

                        // DateUtc is derived here rather than copied. ToUniversalTime treats a
                        // Date of Unspecified kind as local time, and a Date of Utc kind is left
                        // unchanged.
                        destination.DateUtc = destination.Date.ToUniversalTime();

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
                    return Task.FromResult(destination);
                }
            }
            /// <summary>
            /// Delegates item-by-item mapping to the shared utility, with this mapper as the item
            /// mapper; the token parameter is not forwarded.
            /// </summary>
            public Task<List<ReceptionCheck>> MapListAsync(string contextGuid, IEnumerable<ReceptionCheckBusiness> source, List<ReceptionCheck> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            #endregion MapToDatabase
            #region MapFromDatabase        
            /// <summary>
            /// Builds a business object from an entity; a null source yields null.
            /// </summary>
            public Task<ReceptionCheckBusiness> MapAsync(string contextGuid, ReceptionCheck source, ReceptionCheckBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor())
                {
                    try
                    {
                        if (source is null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination is null)
                        {
                            destination = new ReceptionCheckBusiness(contextGuid);
                        }
                        // Set even when a destination was supplied, so the result always carries
                        // the caller's context Guid.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.BankName = source.BankName;
                        destination.Date = source.Date;
                        destination.Status = source.Status;
                        destination.MasterGuid = source.MasterGuid;
                        destination.UserGuid = source.UserGuid;
                        destination.IsEnteghali = source.IsEnteghali;
                        destination.A2re_PardazandeTafsilGuid = source.A2re_PardazandeTafsilGuid;
                        destination.A2re_PardazandeMoeinGuid = source.A2re_PardazandeMoeinGuid;
                        destination.A2re_ReceptionDate = source.A2re_ReceptionDate;
                        destination.Aval2re = source.Aval2re;
                        // Copied as stored; a description saved through this mapper is never null
                        // but may be empty.
                        destination.Description = source.Description;
                        destination.HesabNum = source.HesabNum;
                        destination.Number = source.Number;
                        destination.Personal = source.Personal;
                        destination.PoshtNomreh = source.PoshtNomreh;
                        // Price and, further down, Ordinal are set through setter methods tied to
                        // EnSystem.Hesabdari rather than by plain assignment.
                        destination.SetPrice(EnSystem.Hesabdari, source.Price);
                        destination.ServerStatus = source.ServerStatus;
                        destination.DebitMoeinGuid = source.DebitMoeinGuid;
                        destination.DebitTafsilGuid = source.DebitTafsilGuid;
                        destination.CreditA2reMoeinGuid = source.CreditA2reMoeinGuid;
                        destination.CreditA2reTafsilGuid = source.CreditA2reTafsilGuid;
                        destination.SanadNo = source.SanadNo;

                        destination.SayadiName = source.SayadiName;
                        destination.SayadiIdentity = source.SayadiIdentity;
                        // A stored 0 comes back as the string "0", not as null or empty.
                        destination.SayadiNationalCode = source.SayadiNationalCode.ToString();
                        destination.MetaData = source.MetaData.FromJson<ReceptionChequeMetaData>();
                        destination.SayadiRegistered = source.SayadiRegistered;

                        destination.SetOrdinal(EnSystem.Hesabdari, source.Ordinal);
                        destination.VisitorGuid = source.VisitorGuid;

                        // Copied straight from the entity, unlike the write direction, which
                        // recomputes it from Date.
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
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }
            /// <summary>
            /// Mirrors the write-side list mapping, going through the shared utility with this
            /// mapper as the item mapper.
            /// </summary>
            public Task<List<ReceptionCheckBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionCheck> source, List<ReceptionCheckBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            #endregion MapFromDatabase
        }
        #endregion mapper
    }
}
