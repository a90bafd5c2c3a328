/*
 * Stores and reads reception cheques. It maps between business objects and database rows with a
 * nested two-way mapper, blocks saves that would drop stored metadata, works out the next back
 * number, finds a cheque by number and optional status, and narrows report rows with a filter.
 * Derived classes supply the raw queries: the unfiltered report list by tafsil, the single cheque
 * by guid and the debit-request report. SaveAsync and the filter overload of GetAllAsync are built
 * on those queries. Methods that open their own context dispose it only when no transaction name
 * is given, so a context shared under a named transaction stays open for the caller.
 */
namespace JallaLio.Persistence.Repositories.Accounting.Details
{
    using EntityCache.Business;
    using EntityCache.Core;
    using EntityCache.Core.Repository.Accounting.Details;

    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.ChangeTracking;

    using PacketParser;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Mapping;
    using JallaLio.Entities.Details;
    using JallaLio.Model;

    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using JallaLio.Entities;
    using PacketParser.Filters;
    using System.Linq.Expressions;
    using PacketParser.BusinessLayer.Models;

    /// <summary>
    /// Abstract master repository for cheques; it implements IReceptionCheckRepository and leaves
    /// the guid lookup and the report queries to derived classes, while SaveAsync and the filtered
    /// listing depend on them.
    /// </summary>
    internal abstract class ReceptionCheckMasterPersistenceRepository : PersistenceMasterRepository<ReceptionCheckBusiness, ReceptionCheck>, IReceptionCheckRepository
    {
        /// <summary>
        /// Set by Dispose so its work runs once; IsDisposed ORs it with the base flag.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Returns the unfiltered report rows that the ReceptionChequeFilter overload then narrows;
        /// that overload passes the filter's TafsilGuid here, so it may already be applied at the
        /// query level.
        /// </summary>
        public abstract Task<IEnumerable<ReceptionCheckReportBusiness>> GetAllAsync(CancellationToken token, string tranName, Guid? tafsilGuid = null);

        public abstract Task<ReceptionCheckBusiness> GetAsync(Guid guid, CancellationToken token, string tranName);

        /// <summary>
        /// One instance serves both mapping directions; Dispose sets it to null, after which
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        public override IItemAsyncMapper<ReceptionCheck, ReceptionCheckBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<ReceptionCheckBusiness, ReceptionCheck> MapToDatabase => Mapper;

        public ReceptionCheckMasterPersistenceRepository(ContextHolder db)
            : base(db)
        {
        }

        public abstract Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, CancellationToken token, string tranName = null);

        /// <summary>
        /// Copies every field by hand, so a new column must be added to both MapAsync methods. A
        /// null source gives a null result. The directions differ only in Description, MetaData
        /// (JSON text in the row, a ReceptionChequeMetaData object in the business model) and
        /// Ordinal. Errors are logged and rethrown.
        /// </summary>
        private class mapper : IItemAsyncMapper<ReceptionCheckBusiness, ReceptionCheck>
            , IItemAsyncMapper<ReceptionCheck, ReceptionCheckBusiness>
        {
            /// <summary>
            /// Business to row: fills the given row when one is passed, otherwise a new one; the
            /// work is synchronous and the result is returned as a completed task.
            /// </summary>
            public Task<ReceptionCheck> MapAsync(string contextGuid, ReceptionCheckBusiness? source, ReceptionCheck? destination = null, string tranName = "", CancellationToken token = default)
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
                            destination = new ReceptionCheck();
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
                        // A null business description is stored as an empty string, so the row
                        // never gets null from this mapper.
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
                        destination.SayadiNationalCode = source.SayadiNationalCode;
                        // MetaData is serialized to a JSON string for the row and parsed back by
                        // the reverse mapper.
                        destination.MetaData = PacketParser.Json.ToStringJson(source.MetaData);
                        destination.SayadiRegistered = source.SayadiRegistered;
                        destination.Ordinal = source.Ordinal;


                        destination.VisitorGuid = source.VisitorGuid;


                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }
            /// <summary>
            /// Row to business: ContextGuid is assigned even when the caller passes a destination,
            /// so the result always belongs to the context given here.
            /// </summary>
            public Task<ReceptionCheckBusiness> MapAsync(string contextGuid, ReceptionCheck? source, ReceptionCheckBusiness? destination = null, string tranName = "", CancellationToken token = default)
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

                        if (destination == null)
                            destination = new ReceptionCheckBusiness(contextGuid);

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
                        destination.Description = source.Description;
                        destination.HesabNum = source.HesabNum;
                        destination.Number = source.Number;
                        destination.Personal = source.Personal;
                        destination.PoshtNomreh = source.PoshtNomreh;
                        destination.Price = source.Price;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DebitMoeinGuid = source.DebitMoeinGuid;
                        destination.DebitTafsilGuid = source.DebitTafsilGuid;
                        destination.CreditA2reMoeinGuid = source.CreditA2reMoeinGuid;
                        destination.CreditA2reTafsilGuid = source.CreditA2reTafsilGuid;
                        destination.SanadNo = source.SanadNo;
                        destination.SayadiName = source.SayadiName;
                        destination.SayadiIdentity = source.SayadiIdentity;
                        destination.SayadiNationalCode = source.SayadiNationalCode;
                        // Parses the stored JSON text into the typed cheque metadata, the reverse
                        // of the serialization in the other MapAsync.
                        destination.MetaData = PacketParser.Json.FromJson<PacketParser.Entities.MetaData.ReceptionChequeMetaData>(source.MetaData);
                        destination.SayadiRegistered = source.SayadiRegistered;
                        // Ordinal goes through SetOrdinal for the accounting system instead of a
                        // plain property assignment.
                        destination.SetOrdinal(EnSystem.AccountingSystem, source.Ordinal);
                        destination.VisitorGuid = source.VisitorGuid;
                    }

                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }
            /// <summary>
            /// Both list overloads pass the whole sequence to the MapListAsync extension, using
            /// this mapper as the item mapper.
            /// </summary>
            public Task<List<ReceptionCheck>> MapListAsync(string contextGuid, IEnumerable<ReceptionCheckBusiness> source, List<ReceptionCheck>? destination = null, string tranName = "", CancellationToken token = default)
                => source.MapListAsync(contextGuid, this, destination, tranName);

            public Task<List<ReceptionCheckBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionCheck> source, List<ReceptionCheckBusiness>? destination = null, string tranName = "", CancellationToken token = default) =>
                source.MapListAsync(contextGuid, this, destination, tranName);

        }

        /// <summary>
        /// Before the base save, each incoming item is compared with its stored version. If the
        /// stored cheque has metadata and the incoming one has none, an exception stops the loop
        /// and nothing is saved. For example, with three items where only the second lost its
        /// metadata, base.SaveAsync is never reached. A null or empty list skips the check and goes
        /// straight to the base save.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<ReceptionCheckBusiness> items, Guid masterGuid, short trycount, CancellationToken token, string tranName)
        {

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (items?.Any() == true)
                    foreach (var item in items)
                    {
                        // One database lookup per item; a null result, as for a cheque not yet
                        // stored, passes the check.
                        var req = await GetAsync(item.Guid, token, tranName);

                        if (req?.MetaData != null && item.MetaData == null)
                            throw new Exception("metaData for aghsatM is removed!");
                    }

                // The base result is merged into res, so callers read success or errors from one
                // object.
                res.AddReturnedValue(await base.SaveAsync(items, masterGuid, trycount, token, tranName));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Errors, including the metadata check, are stored in res and not rethrown, so
                // callers must inspect the returned info.
                res.AddReturnedValue(ex);

            }
            return res;
        }
        /// <summary>
        /// Returns the highest stored PoshtNomreh plus one, as a string: with a maximum of 57 it
        /// returns "58", and with no cheques it returns "1".
        /// </summary>
        public async Task<string> NextPoshtNomreAsync(int checkCount, CancellationToken token, string tranName)
        {
            // The context is fetched before the try block so that the finally block can dispose
            // it.
            var context = (await dbContext.GetContextAsync(tranName)) as Acc_ModelContext;

            using var monitor = new JaegerMonitor();
            try
            {

                // Descending order with Take(1) leaves at most one row, so SingleOrDefaultAsync
                // cannot fail on duplicates.
                var rec = await context.ReceptionCheck.OrderByDescending(x => x.PoshtNomreh)
                        .Take(1)
                        .SingleOrDefaultAsync(token);

                // A null row (empty table) counts as 0, giving "1".
                return $"{1 + (rec?.PoshtNomreh ?? 0)}";
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Disposes only a context opened for this call; with a transaction name the
                // context is shared and left open.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }





        /// <summary>
        /// Idempotent: a second call returns at once. It clears the mapper before the base dispose,
        /// and any exception is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Finds the first cheque with the given number; a null status matches any status. It
        /// returns null when nothing matches, otherwise the row mapped with this repository's
        /// ContextGuid.
        /// </summary>
        public async Task<ReceptionCheckBusiness> GetAsync(string number, CancellationToken token, ENUMCheck? status, string tranName)
        {
            
            var context = (await dbContext.GetContextAsync(tranName)) as Acc_ModelContext;

            try
            {
                // Comparing both statuses as int keeps the condition in one query expression that
                // serves both the filtered and the unfiltered case.
                var q = await context.ReceptionCheck.FirstOrDefaultAsync(q => q.Number == number
                && (status == null || (int)q.Status == (int)status.Value), token);

                return q == null ? null : await MapFromDatabase.MapAsync(ContextGuid, q, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Fetches report rows through the abstract GetAllAsync, then adds one Where per criterion
        /// that is set, so all set criteria must hold. A null filter returns every row. The Where
        /// chain is deferred and runs only when the caller enumerates the result.
        /// </summary>
        public async Task<IEnumerable<ReceptionCheckReportBusiness>> GetAllAsync(ReceptionChequeFilter filter, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var q = await GetAllAsync(token, tranName, filter?.TafsilGuid);

                if (filter != null)
                {
                    if (filter.Status != null)
                        q = q.Where(q => q.Status == filter.Status);
                    // Number must match exactly; null or empty skips this criterion.
                    if (!string.IsNullOrEmpty(filter.Number))
                        q = q.Where(q => q.Number == filter.Number);
                    if (filter.DateFrom != null)
                        q = q.Where(q => q.Date >= filter.DateFrom.Value);
                    if (filter.DateTo != null)
                        q = q.Where(q => q.Date <= filter.DateTo.Value);
                    // A PoshtNomre of 0 means no back-number filter.
                    if (filter.PoshtNomre != 0)
                        q = q.Where(q => q.PoshtNomreh == filter.PoshtNomre);
                    if (filter?.TafsilGuid != null && filter.TafsilGuid != Guid.Empty)
                        q = q.Where(q =>
                            q.TafsilGuid == filter.TafsilGuid);
                    if (filter?.MasterGuid != null && filter.MasterGuid != Guid.Empty)
                        q = q.Where(q =>
                            q.MasterGuid == filter.MasterGuid);
                    // Master date bounds compare ReceptionDate and exclude rows that have no
                    // MasterGuid.
                    if (filter.MasterDateFrom != null)
                        q = q.Where(q =>
                        q.MasterGuid != null && q.ReceptionDate >= filter.MasterDateFrom);
                    if (filter.MasterDateTo != null)
                        q = q.Where(q =>
                        q.MasterGuid != null && q.ReceptionDate <= filter.MasterDateTo);
                    // A debit tafsil filter excludes rows whose DebitTafsilGuid is null.
                    if (filter?.DebitTafsilGuid != null && filter.DebitTafsilGuid != Guid.Empty)
                        q = q?.Where(q =>
                        q.DebitTafsilGuid != null &&
                            q.DebitTafsilGuid == filter.DebitTafsilGuid);

                    if (filter?.IsSayadiRegistered != null)
                        q = q?.Where(q => q.SayadiRegistered == filter.IsSayadiRegistered.Value);
                }
                // On cancellation the method returns null instead of throwing, so callers must
                // handle a null result.
                if (token.IsCancellationRequested)
                    return null;
                return q;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
    }
}
