// C#
// File: SharedAccEntityFramworkPersistence\Persistence\Repositories\Accounting\Tolid\TolidPersistenceRepository.cs
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid.Base;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Mapping;
using static PacketParser.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid;

internal partial class TolidPersistenceRepository : PersistenceSyncRepository<TolidBusiness, JallaLio.Entities.Accounting.Tolid.Tolid>, ITolidRepository, IEditableDelivery
{
    #region Methods

    /// <summary>
    /// Loads the header row for the given Guid from the context bound to tranName, overwrites only
    /// its SanadNo and writes it back with AddOrUpdateAsync. Failures go into the returned
    /// ReturnedSaveFuncInfo and are not thrown. A cancellation, raised either as
    /// ThreadAbortException or OperationCanceledException, is recorded as a cancelled-token error.
    /// Any other exception is logged and then added to the result.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync (Guid guid, int sanadNo, CancellationToken token,
        string tranName)
    {
        // A non-empty transaction name is required, so this update always runs on a named context
        // that belongs to the caller's transaction; the context is not disposed here.
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException("tranName");

        using var xx = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var dbcontext =
                (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000,
                    memberName: nameof(SetSanadNoAsync));
            var res = await dbcontext.Tolid.FindAsync(guid);
            res.SanadNo = sanadNo;
            ret.AddReturnedValue(
                await dbcontext.AddOrUpdateAsync(res, guid).ConfigureAwait(false));
        }
        catch (ThreadAbortException)
        {
            ret.AddErrorTokenIsCancelled();
        }
        catch (OperationCanceledException)
        {
            ret.AddErrorTokenIsCancelled();
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
            ret.AddReturnedValue(e);
        }

        return ret;
    }

    #endregion Methods

    #region Constructors

    /// <summary>
    /// All three child repositories are built on the same ContextHolder as this one. Header and
    /// detail work under one transaction name therefore goes through the same context.
    /// </summary>
    internal TolidPersistenceRepository(ContextHolder context) : base(context)
    {
        using var xx = new JaegerMonitor();

        try
        {
            dbContext = context;
            _mavad = new TolidMavadPersistenceRepository(context);
            _hazine = new TolidHazinePersistenceRepository(context);
            _export = new TolidExportPersistenceRepository(context);
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception e)
        {
            // These two messages are turned into OperationCanceledException, so callers treat a
            // user cancel or a closed connection like a token cancellation. Any other failure is
            // logged and rethrown unchanged.
            if (e.Message.Contains("Operation cancelled by user.") ||
                e.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();

            WebErrorLog.Instance.StartLog(e);
            throw;
        }
    }

    #endregion Constructors

    #region Implementation of IPersistence<TolidBusiness, TolidReportBusiness>

    /// <summary>
    /// Writes the header first and then its child sets in a fixed order: mavad, export, hazine.
    /// Each step adds its outcome to ret and the method returns at the first error, so a failure in
    /// an earlier step leaves the later child sets unwritten. Cancellation is rethrown; other
    /// exceptions are logged, added to ret and rethrown.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveAsync (TolidBusiness item, CancellationToken token = new(),
        string tranName = "")
    {
        using var xx = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var dbcontext =
                (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000,
                    memberName: nameof(SaveAsync));
            // MapToDatabase awaits Id2 and the mahsol and mavad sums from the business object. The
            // header row is therefore saved with totals derived from the current child lists, not
            // copied from stored fields.
            var db = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token)
                .ConfigureAwait(false);
            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(db, db.Guid), memberName: nameof(SaveAsync));
            if (ret.HasError)
                return ret;

            // cloneMavad stays null when the item has no mavad rows, and that null is what
            // _mavad.SaveAsync receives.
            List<TolidMavadBusiness> cloneMavad = null;
            var orderMavad = await item.GetMavadListAsync(EnSystem.AccPWA, tranName: tranName, token: token).ConfigureAwait(false);
            if (orderMavad?.ListKala != null && orderMavad.ListKala.Any())
            {
                // Each detail row is mapped into a new TolidMavadBusiness, and every copy then
                // gets a fresh Guid. For example, three source rows give three objects whose Guids
                // are unrelated to the Guids of the source rows.
                cloneMavad = await EntityCache.Mapping.BusinessMappers.Accounting.Tolid.TolidMavadMapper.Instance
                    .MapListAsync(ContextGuid, orderMavad.ListKala, new List<TolidMavadBusiness>(), tranName, token)
                    .ConfigureAwait(false);
                foreach (var fac in cloneMavad)
                    fac.Guid = Guid.NewGuid();
            }

            ret.AddReturnedValue(
                await _mavad.SaveAsync(item.Guid, cloneMavad, token, tranName).ConfigureAwait(false));
            if (ret.HasError)
                return ret;

            // Export rows follow the same pattern as mavad: null when the list is empty, otherwise
            // mapped copies that each carry a new Guid.
            var orderExport = await item.GetExportListAsync(EnSystem.AccPWA, tranName: tranName, token: token).ConfigureAwait(false);
            List<TolidExportBusiness> cloneExport = null;
            if (orderExport?.ListKala != null && orderExport.ListKala.Any())
            {
                cloneExport = await EntityCache.Mapping.BusinessMappers.Accounting.Tolid.TolidExportMapper.Instance
                    .MapListAsync(ContextGuid, orderExport.ListKala, new List<TolidExportBusiness>(), tranName, token)
                    .ConfigureAwait(false);
                foreach (var fac in cloneExport)
                    fac.Guid = Guid.NewGuid();
            }

            ret.AddReturnedValue(
                await _export.SaveAsync(item.Guid, cloneExport, token, tranName).ConfigureAwait(false));
            if (ret.HasError)
                return ret;

            // The `as` cast yields null when HazineList is not a List<TolidHazineBusiness>. In
            // that case null is passed on instead of an exception being thrown.
            ret.AddReturnedValue(
                await _hazine.SaveAsync(item.Guid, item.HazineList as List<TolidHazineBusiness>, token, tranName)
                    .ConfigureAwait(false));
            if (ret.HasError)
                return ret;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
            ret.AddReturnedValue(e);
            throw;
        }

        return ret;
    }

    /// <summary>
    /// Reads every header row and maps them. For each header it then loads the export, hazine and
    /// mavad rows by the header's Guid and attaches them. The method returns null, not an empty
    /// sequence, when the table has no rows; otherwise the list is sorted by DateM ascending.
    /// </summary>
    public override async Task<IEnumerable<TolidBusiness>>
        GetAllAsync (CancellationToken token = new(), string tranName = "")
    {
        // The context is fetched before the try block so the finally block can reach it. It is
        // disposed there only when tranName is empty, meaning the context was private to this
        // call. A named context stays open for its transaction.
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000,
            memberName: nameof(GetAllAsync));
        try
        {
            var items = dbcontext.Tolid;
            var busList =
                await MapFromDatabase.MapListAsync(ContextGuid, items, tranName: tranName, token: token)
                    .ConfigureAwait(false);
            if (busList == null || !busList.Any())
                return null;

            foreach (var item in busList)
            {
                // These are three separate child queries per header, issued one after another. Ten
                // headers therefore cause thirty child reads on the same context.
                var export =
                    await _export.GetAllAsync(item.Guid, token, tranName).ConfigureAwait(false);
                var hazines =
                    await _hazine.GetAllAsync(item.Guid, token, tranName).ConfigureAwait(false);
                var mavad =
                    await _mavad.GetAllAsync(item.Guid, token, tranName).ConfigureAwait(false);
                
                // Export and mavad rows are mapped into OrderDetailBusiness lists before they are
                // added. The first argument is a label built from the class and method names.
                // Hazine rows are added as they are, and only when at least one exists.
                if(export != null && export.Any())
                    await item.AddExportListAsync(nameof(TolidPersistenceRepository) + "=>" +
                                                nameof(GetAllAsync),
                    EnSystem.AccPWA,
                    await TolidExportMapper.Instance.MapListAsync(ContextGuid, export, new List<OrderDetailBusiness>(),
                            tranName, token)
                        .ConfigureAwait(false))
                         .ConfigureAwait(false);
                if (mavad != null && mavad.Any())
                    await item.AddMavadListAsync(nameof(TolidPersistenceRepository) + "=>" +
                                                nameof(GetAllAsync),
                    EnSystem.AccPWA,
                    await TolidMavadMapper.Instance.MapListAsync(ContextGuid, mavad, new List<OrderDetailBusiness>(),
                            tranName, token)
                        .ConfigureAwait(false))
                        .ConfigureAwait(false);
                if(hazines is { Count: > 0})
                    await item.AddHazineListAsync(hazines, EnSystem.AccPWA).ConfigureAwait(false);
            }

            // The sort runs in memory, after every header has its children attached.
            return busList
                ?.OrderBy(q => q.DateM)
                .ToList();
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception e)
        {
            if (e.Message.Contains("Operation cancelled by user.") ||
                e.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();

            WebErrorLog.Instance.StartLog(e);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync(methodName: nameof(GetAllAsync));
        }
    }

    /// <summary>
    /// An unknown Guid returns an empty result with no error. Otherwise the children are removed in
    /// the order export, hazine, mavad, and the header is removed last. The method stops at the
    /// first child error, which leaves the header in place. Exceptions are stored in the result
    /// instead of being thrown.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo>
        RemoveAsync (Guid guid, CancellationToken token = new(), string tranName = "")
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var dbcontext =
                (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000,
                    memberName: nameof(RemoveAsync));
            var db = await dbcontext.Tolid.FirstOrDefaultAsync(q => q.Guid == guid, token)
                .ConfigureAwait(false);
            if (db == null) return res;
            res.AddReturnedValue(await _export.RemoveAsync(guid, token, tranName).ConfigureAwait(false));
            if (res.HasError)
                return res;
            res.AddReturnedValue(await _hazine.RemoveAsync(guid, token, tranName).ConfigureAwait(false));
            if (res.HasError)
                return res;
            res.AddReturnedValue(await _mavad.RemoveAsync(guid, token, tranName).ConfigureAwait(false));
            if (res.HasError)
                return res;

            // In EF Core, Remove marks the tracked entity as deleted. The delete reaches the
            // database when this context's changes are saved.
            dbcontext.Tolid.Remove(db);
        }
        catch (OperationCanceledException)
        {
            res.AddErrorTokenIsCancelled();
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
            res.AddReturnedValue(e);
        }

        return res;
    }

    /// <summary>
    /// Returns null when no row has the Guid. Otherwise it maps the header and hands the business
    /// object to each child repository, and the overloads taking the item fill it directly. The
    /// context is disposed under the same empty-tranName rule as GetAllAsync.
    /// </summary>
    public override async Task<TolidBusiness> GetAsync (Guid guid, CancellationToken token = new(), string tranName = "")
    {
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000,
            memberName: nameof(GetAsync));
        TolidBusiness item = null;
        try
        {
            var items = await dbcontext.Tolid.FirstOrDefaultAsync(q => q.Guid == guid, token)
                .ConfigureAwait(false);
            if (items == null)
                return null;

            item = await MapFromDatabase.MapAsync(ContextGuid, items, tranName: tranName, token: token)
                .ConfigureAwait(false);
            await _export.GetAllAsync(item, token, tranName).ConfigureAwait(false);
            await _mavad.GetAllAsync(item, token, tranName).ConfigureAwait(false);
            await _hazine.GetAllAsync(item, token, tranName).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception e)
        {
            if (e.Message.Contains("Operation cancelled by user.") ||
                e.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();

            WebErrorLog.Instance.StartLog(e);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync(methodName: nameof(GetAsync));
        }

        return item;
    }

    /// <summary>
    /// No separate database path: this simply forwards to GetAsync with the same arguments.
    /// </summary>
    public override Task<TolidBusiness> GetFromDatabaseAsync (Guid guid, CancellationToken token = new(),
        string tranName = "") =>
        GetAsync(guid, token, tranName);

    /// <summary>
    /// The status argument is not applied, so every header row is returned exactly as in the
    /// parameterless overload.
    /// </summary>
    public override Task<IEnumerable<TolidBusiness>> GetAllAsync (bool? status, CancellationToken token = new(), string tranName = "") =>
        GetAllAsync(token, tranName);

    #endregion Implementation of IPersistence<TolidBusiness,TolidReportBusiness>

    #region NextId

    /// <summary>
    /// Returns the highest stored Id2 plus one, or 1 when the table is empty; for example, a
    /// highest Id2 of 41 gives 42. The query only reads and reserves nothing.
    /// </summary>
    public async Task<int> NextId2Async (CancellationToken token = new(), string tranName = "")
    {
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000,
            memberName: nameof(NextId2Async));
        using (new JaegerMonitor())
        {
            try
            {
                return ((await dbcontext.Tolid.OrderByDescending(x => x.Id2).Take(1)
                                  .SingleOrDefaultAsync(token).ConfigureAwait(false))?.Id2 ?? 0) +
                       1;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync(methodName: nameof(NextId2Async));
            }
        }
    }

    #endregion NextId

    /// <summary>
    /// Builds one query by chaining Where clauses, so every filter condition must hold at once.
    /// With a null filter every row is returned. As in GetAllAsync, the result is null when nothing
    /// matches.
    /// </summary>
    public async Task<IEnumerable<TolidReportBusiness>> GetAllReportAsync (TolidFilter filter, CancellationToken token = new(),
        string tranName = "")
    {
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000,
            memberName: nameof(GetAllReportAsync));
        try
        {
            IQueryable<Entities.Accounting.Tolid.Tolid> items = dbcontext.Tolid;
            if (filter != null)
            {
                // The description is normalized and set to "" when null. This writes back into the
                // caller's filter object, not into a copy.
                filter.Description = filter.Description?.FixString()
                    ?.RemoveCharactersForLinkSearch();
                filter.Description ??= "";
                // Only distinct positive numbers are kept. For example, {3, 3, 0, -1, 7} becomes
                // {3, 7}, and only rows whose Id2 is 3 or 7 pass.
                var numbers = new List<int>();
                foreach (var number in filter?.NumberList?.Distinct() ??
                                       new List<int>())
                    if (number > 0)
                        numbers.Add(number);
                if (filter.DateFrom != null)
                    items = items?.Where(q => q.DateM >= filter.DateFrom.Value);
                if (filter.DateTo != null)
                    items = items?.Where(q => q.DateM <= filter.DateTo.Value);
                if (numbers?.Any() == true)
                    items = items?.Where(p => numbers.Contains(p.Id2));
                // Zero means no bound. NumberFrom 10 with NumberTo 0 keeps every row with Id2 of
                // 10 or more.
                if (filter.NumberFrom != 0)
                    items = items?.Where(q => q.Id2 >= filter.NumberFrom);
                if (filter.NumberTo != 0)
                    items = items?.Where(q => q.Id2 <= filter.NumberTo);
                if (filter.SanadAffective != null)
                    items = items?.Where(q => q.SanadAffective == filter.SanadAffective);
                if (filter.KardexAffective !=
                    null)
                    items = items?.Where(q => q.KardexAffective == filter.KardexAffective);
                // A null or empty cashier Guid leaves the rows unfiltered by cashier.
                if ((filter.CashierGuid ?? Guid.Empty) != Guid.Empty)
                    items = items?.Where(q => q.CashierGuid == filter.CashierGuid);

                // The description is split on spaces and the listed punctuation, and each distinct
                // non-empty word adds its own LIKE %word% condition. A row must contain every
                // word: "a-b" needs both "a" and "b" somewhere in Description.
                foreach (var word in filter.Description?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:")
                             .Distinct() ??
                         new List<string>())
                    if (!string.IsNullOrEmpty(word))
                        items = items?.Where(p =>
                            EF.Functions.Like(p.Description, $"%{word}%"));
            }

            // ToList runs the query here. Mapping to report objects and ordering by DateM then
            // happen in memory.
            var db = await MapToReport.MapListAsync(ContextGuid, items?.ToList(), tranName: tranName, token: token)
                .ConfigureAwait(false);
            if (db == null || !db.Any())
                return null;

            return db
                ?.OrderBy(q => q.DateM)
                .ToList();
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception e)
        {
            if (e.Message.Contains("Operation cancelled by user.") ||
                e.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();

            WebErrorLog.Instance.StartLog(e);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync(methodName: nameof(GetAllReportAsync));
        }
    }

    /// <summary>
    /// Same behaviour as GetAsync; it is exposed under a second name.
    /// </summary>
    public Task<TolidBusiness> GetFromDbAsync (Guid guid, CancellationToken token = new(), string tranName = "") =>
        GetAsync(guid, token, tranName);

    #region Variables

    /// <summary>
    /// Created in the constructor and shared for the life of this repository. Dispose disposes each
    /// one and sets it to null.
    /// </summary>
    private TolidMavadPersistenceRepository _mavad;
    private TolidExportPersistenceRepository _export;
    private TolidHazinePersistenceRepository _hazine;

    /// <summary>
    /// Neither property has a setter or an initializer, so both always read false.
    /// </summary>
    public override bool HasModified { get; }
    public override bool HasStatus { get; }

    /// <summary>
    /// All three mapping properties return the single Mapper instance, which implements every
    /// direction. After Dispose they return null.
    /// </summary>
    public override IItemAsyncMapper<Entities.Accounting.Tolid.Tolid, TolidBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<TolidBusiness, Entities.Accounting.Tolid.Tolid> MapToDatabase => Mapper;

    public IItemAsyncMapper<Entities.Accounting.Tolid.Tolid, TolidReportBusiness> MapToReport => Mapper;

    private mapper Mapper { get; set; } = new();

    private bool _isDisposed;

    #endregion Variables

    #region IDisposable

    /// <summary>
    /// _isDisposed makes any second call a no-op. The children are disposed in the order hazine,
    /// export, mavad, and then the base. Exceptions are logged and not rethrown, so Dispose never
    /// throws to its caller.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            Mapper = null;

            _hazine?.Dispose();
            _hazine = null;

            _export?.Dispose();
            _export = null;

            _mavad?.Dispose();
            _mavad = null;
            base.Dispose();
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
        }
    }
    #endregion IDisposable

    #region Mapper

    /// <summary>
    /// One private class implements the three conversions: business to entity, entity to business
    /// and entity to report. Its list overloads pass this instance to MapperUtilities.MapListAsync
    /// as the per-item converter.
    /// </summary>
    private class mapper : IItemAsyncMapper<TolidBusiness, Entities.Accounting.Tolid.Tolid>,
        IItemAsyncMapper<Entities.Accounting.Tolid.Tolid, TolidBusiness>,
        IItemAsyncMapper<Entities.Accounting.Tolid.Tolid, TolidReportBusiness>
    {
        /// <summary>
        /// A null source yields null. A supplied destination is updated in place; otherwise a new
        /// entity is created. Id2, SumMahsol and SumMavad are awaited from the business object, and
        /// SumHazine is taken from HazineSum. The row therefore stores totals computed at save
        /// time.
        /// </summary>
        public async Task<Entities.Accounting.Tolid.Tolid> MapAsync(string contextGuid, TolidBusiness source,
            Entities.Accounting.Tolid.Tolid destination = null, string tranName = "", CancellationToken token = new())
        {
            using var xx = new JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                destination ??= new Entities.Accounting.Tolid.Tolid();

                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.CashierGuid = source.CashierGuid;
                destination.Id2 = await source.GetId2Async(token, tranName).ConfigureAwait(false);
                destination.MahsolMoeinGuid = source.MahsolMoeinGuid;
                destination.MahsolTafsilGuid = source.MahsolTafsilGuid;
                destination.MavadMoeinGuid = source.MavadMoeinGuid;
                destination.MavadTafsilGuid = source.MavadTafsilGuid;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.SumHazine = source.HazineSum;
                destination.SumMahsol = await source.GetExportSumAsync(EnSystem.AccPWA, token, tranName)
                    .ConfigureAwait(false);
                destination.SumMavad = await source.GetMavadSumAsync(EnSystem.AccPWA, token, tranName)
                    .ConfigureAwait(false);
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.SanadAffective = source.SanadAffective;
                destination.KardexAffective = source.KardexAffective;
                destination.StatusId = source.StatusId;
                destination.System = source.System;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                
                WebErrorLog.Instance.StartLog(e);
                throw;
            }

            return destination;
        }

        /// <summary>
        /// When no destination is supplied, one is created with GenerateNewAsync for this
        /// contextGuid and AccPWA. Id2 is set through SetId2 rather than a property. Sums and child
        /// lists are not filled here; the repository's GetAsync and GetAllAsync attach the children
        /// afterwards.
        /// </summary>
        public async Task<TolidBusiness> MapAsync(string contextGuid, Entities.Accounting.Tolid.Tolid source,
            TolidBusiness destination = null, string tranName = "", CancellationToken token = new())
        {
            using var xx = new JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                destination ??=
                    await TolidBusiness.GenerateNewAsync(contextGuid, EnSystem.AccPWA, token).ConfigureAwait(false);

                destination.ContextGuid = contextGuid;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.CashierGuid = source.CashierGuid;

                destination.SetId2(source.Id2);
                destination.MahsolMoeinGuid = source.MahsolMoeinGuid;
                destination.MahsolTafsilGuid = source.MahsolTafsilGuid;
                destination.MavadMoeinGuid = source.MavadMoeinGuid;
                destination.MavadTafsilGuid = source.MavadTafsilGuid;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                // A document read from the database is always marked as not changed, whatever state
                // it was saved with.
                destination.ChangeStatus = EntityChangeSt.NotChanged;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.SanadAffective = source.SanadAffective;
                destination.KardexAffective = source.KardexAffective;
                destination.StatusId = source.StatusId;
                destination.System = source.System;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                
                WebErrorLog.Instance.StartLog(e);
                throw;
            }

            return destination;
        }

        /// <summary>
        /// No awaits are needed, so the result is wrapped in Task.FromResult. The sums are copied
        /// from the stored columns, so a report shows the totals as they were at the last save.
        /// </summary>
        public Task<TolidReportBusiness> MapAsync(string contextGuid, Entities.Accounting.Tolid.Tolid source,
            TolidReportBusiness destination = null, string tranName = "", CancellationToken token = new())
        {
            using var xx = new JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new TolidReportBusiness();

                destination.Id2 = source.Id2;
                destination.SumHazine = source.SumHazine;
                destination.SumMahsol = source.SumMahsol;
                destination.SumMavad = source.SumMavad;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.CashierGuid = source.CashierGuid;
                destination.MahsolMoeinGuid = source.MahsolMoeinGuid;
                destination.MahsolTafsilGuid = source.MahsolTafsilGuid;
                destination.MavadMoeinGuid = source.MavadMoeinGuid;
                destination.MavadTafsilGuid = source.MavadTafsilGuid;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.SanadAffective = source.SanadAffective;
                destination.KardexAffective = source.KardexAffective;
                destination.StatusId = source.StatusId;
                destination.System = source.System;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                
                WebErrorLog.Instance.StartLog(e);
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Each list overload hands the source, this mapper, the optional destination list and
        /// tranName to MapperUtilities.MapListAsync, with 20 as the final argument.
        /// </summary>
        public Task<List<Entities.Accounting.Tolid.Tolid>> MapListAsync(string contextGuid,
           IEnumerable<TolidBusiness> source, List<Entities.Accounting.Tolid.Tolid> destination = null,
           string tranName = "", CancellationToken token = new()) =>
           MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

        public Task<List<TolidBusiness>>
            MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.Tolid.Tolid> source,
                List<TolidBusiness> destination = null, string tranName = "", CancellationToken token = new()) =>
            MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

        public Task<List<TolidReportBusiness>> MapListAsync(string contextGuid,
            IEnumerable<Entities.Accounting.Tolid.Tolid> source, List<TolidReportBusiness> destination = null,
            string tranName = "", CancellationToken token = new()) =>
            MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }

    #endregion Mapper
}
