/*
 * Stores and loads Tolid records through an Entity Framework Core context, Acc_ModelContext, which
 * it gets from a ContextHolder by transaction name. A nested mapper converts between
 * TolidBusiness, the database entity and the TolidReportBusiness report shape. Each record's three
 * child lists (mavad, export and hazine) are handled by three child repositories that share the
 * same ContextHolder. Saving writes the header row first, then deletes and re-inserts every child
 * row under fresh Guids, while reads load the header and attach whichever child lists exist. When
 * tranName is empty, the read methods dispose the context in their finally blocks.
 */
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid.Base;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Base;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid;
internal class TolidPersistenceRepository :
    PersistenceSyncRepository<TolidBusiness, JallaLio.Entities.Accounting.Tolid.Tolid>,
    ITolidRepository
{
    /// <summary>
    /// Child repositories built in the constructor over the same ContextHolder, so a given tranName
    /// resolves to the same context for header and child rows; Dispose releases them and sets them
    /// to default.
    /// </summary>
    private TolidMavadPersistenceRepository _mavad;
    private TolidExportPersistenceRepository _export;
    private TolidHazinePersistenceRepository _hazine;
    /// <summary>
    /// Makes Dispose run once; a second call returns at the first check.
    /// </summary>
    private bool _isDisposed;

    /// <summary>
    /// The child repositories are created here, so every later method depends on this constructor
    /// having finished without an exception.
    /// </summary>
    internal TolidPersistenceRepository(ContextHolder context) : base(context)
    {
        using (new JaegerMonitor())
        {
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
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
    }

    /// <summary>
    /// One instance converts in three directions, and the repository exposes it as MapToDatabase,
    /// MapFromDatabase and MapToReport; the list overloads pass this same instance on so each
    /// element goes through the matching single-item overload.
    /// </summary>
    private class mapper : IItemAsyncMapper<TolidBusiness, JallaLio.Entities.Accounting.Tolid.Tolid>,
        IItemAsyncMapper<JallaLio.Entities.Accounting.Tolid.Tolid, TolidBusiness>,
        IItemAsyncMapper<JallaLio.Entities.Accounting.Tolid.Tolid, TolidReportBusiness>
    {
        /// <summary>
        /// Business-to-entity direction; a null source gives a null result, and a null destination
        /// is replaced by a new entity that is filled and returned.
        /// </summary>
        public async Task<JallaLio.Entities.Accounting.Tolid.Tolid> MapAsync(string contextGuid, TolidBusiness source,
            JallaLio.Entities.Accounting.Tolid.Tolid destination = null, string tranName = "", CancellationToken token = default) 
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (source == default)
                    {
                        destination = default;
                        return destination;
                    }

                    if (destination == default)
                        destination = new JallaLio.Entities.Accounting.Tolid.Tolid();


                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.CashierGuid = source.CashierGuid;
                    // Id2 and the two sums are fetched asynchronously from the business object
                    // under the same tranName; the stored sums cover EnSystem.All, not only the
                    // raw lists.
                    destination.Id2 = await source.GetId2Async(token, tranName);
                    destination.MahsolMoeinGuid = source.MahsolMoeinGuid;
                    destination.MahsolTafsilGuid = source.MahsolTafsilGuid;
                    destination.MavadMoeinGuid = source.MavadMoeinGuid;
                    destination.MavadTafsilGuid = source.MavadTafsilGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = source.SanadSt;
                    // The hazine total comes from the HazineSum property, while the mahsol and
                    // mavad totals are computed by the awaited calls below.
                    destination.SumHazine = source.HazineSum;
                    destination.SumMahsol = await source.GetExportSumAsync(EnSystem.All, token, tranName);
                    destination.SumMavad = await source.GetMavadSumAsync(EnSystem.All, token, tranName);
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }

                return destination;
            }
        }


        /// <summary>
        /// Entity-to-business direction, run synchronously and wrapped in a completed Task; the
        /// three stored sums are not copied back, so the business object gets its totals only from
        /// the child lists attached later.
        /// </summary>
        public Task<TolidBusiness> MapAsync(string contextGuid,
            JallaLio.Entities.Accounting.Tolid.Tolid source, TolidBusiness destination = null, string tranName = "", CancellationToken token = default) 
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (source == default)
                    {
                        destination = default;
                        return Task.FromResult(destination);
                    }

                    if (destination == default)
                        destination = new TolidBusiness(contextGuid);

                    // ContextGuid is set even when the caller supplied a destination, so a reused
                    // object is rebound to the current context.
                    destination.ContextGuid = contextGuid;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.CashierGuid = source.CashierGuid;
                    // Id2 goes through SetId2 rather than a property assignment, matching the
                    // async GetId2Async used in the other direction.
                    destination.SetId2(source.Id2);
                    destination.MahsolMoeinGuid = source.MahsolMoeinGuid;
                    destination.MahsolTafsilGuid = source.MahsolTafsilGuid;
                    destination.MavadMoeinGuid = source.MavadMoeinGuid;
                    destination.MavadTafsilGuid = source.MavadTafsilGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = source.SanadSt;
                    // A freshly loaded object is marked as unchanged, so it does not count as
                    // pending work until it is edited.
                    destination.ChangeStatus = EntityChangeSt.Non;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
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
        /// Report direction: unlike the business mapping, it copies the stored Id2 and the three
        /// stored sums straight from the row and sets no context or delivery fields.
        /// </summary>
        public Task<TolidReportBusiness> MapAsync(string contextGuid,
            JallaLio.Entities.Accounting.Tolid.Tolid source, TolidReportBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (source == default)
                    {
                        destination = default;
                        return Task.FromResult(destination);
                    }

                    if (destination == default)
                        destination = new TolidReportBusiness();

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
        /// List conversions delegate to MapperUtilities with this instance; each list overload is
        /// chosen by the element types of source and destination.
        /// </summary>
        public Task<List<JallaLio.Entities.Accounting.Tolid.Tolid>> MapListAsync(string contextGuid,
            IEnumerable<TolidBusiness> source, List<JallaLio.Entities.Accounting.Tolid.Tolid> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<TolidBusiness>> MapListAsync(string contextGuid,
            IEnumerable<JallaLio.Entities.Accounting.Tolid.Tolid> source, List<TolidBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<TolidReportBusiness>> MapListAsync(string contextGuid,
            IEnumerable<JallaLio.Entities.Accounting.Tolid.Tolid> source, List<TolidReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }

    public override bool HasModified { get; }

    /// <summary>
    /// The entity has no status column, so the status-filtered GetAllAsync overload ignores its
    /// argument.
    /// </summary>
    public override bool HasStatus => false;

    public override IItemMapper<JallaLio.Entities.Accounting.Tolid.Tolid, TolidBusiness> MapFromDatabaseNoneAsync
    {
        get
        {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// MapFromDatabase and MapToDatabase both return the same Mapper instance; after Dispose sets
    /// Mapper to default, they return null.
    /// </summary>
    public override IItemAsyncMapper<JallaLio.Entities.Accounting.Tolid.Tolid, TolidBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<TolidBusiness, JallaLio.Entities.Accounting.Tolid.Tolid> MapToDatabase => Mapper;

    public IItemAsyncMapper<JallaLio.Entities.Accounting.Tolid.Tolid, TolidReportBusiness> MapToReport => Mapper;

    /// <summary>
    /// Shared by all mapping properties; Dispose sets it to default.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();


    /// <summary>
    /// Changes only the SanadNo of an existing row; tranName must be non-empty, so this always runs
    /// inside a named transaction context.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));
        using (new JaegerMonitor())
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var c = await dbContext.GetContextAsync(tranName);
                var dbcontext = (Acc_ModelContext)c;

                // FindAsync looks the row up by key; if no row matches, obj is null, and the
                // assignment below throws, which is logged and rethrown.
                var obj = (await dbcontext.Tolid.FindAsync(guid))!;
                obj.SanadNo = sanadNo;
                // AddOrUpdateAsync is keyed on the same guid, so the found row is written back
                // with its new SanadNo.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(obj, guid), ReturnedState.Ok, nameof(SetSanadNoAsync));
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

            return ret;
        }
    }

    public override void Dispose()
    {
        try
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            Mapper = default;
            _hazine?.Dispose();
            _hazine = default;
            _export?.Dispose();
            _export = default;
            _mavad?.Dispose();
            _mavad = default;
            base.Dispose();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public Task<TolidReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Save replaces the whole record: it upserts the header, deletes all existing child rows for
    /// item.Guid, then inserts the current child lists.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(TolidBusiness item, short tryCount, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        // The context is taken before the try block, so a failure to get it throws to the caller
        // rather than being added to res.
        var c = await dbContext.GetContextAsync(tranName);
        var dbcontext = (Acc_ModelContext)c;
        try
        {
            var obj = await MapToDatabase.MapAsync(ContextGuid, item, default, tranName, token);
            // The header is written first; if that reports an error, the method returns before any
            // child rows are touched.
            res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(obj, obj.Guid), ReturnedState.Ok, nameof(SaveAsync));
            if (res.HasError)
                return res;
            // All three child deletes run before a single error check, so a failed delete does not
            // stop the next two; any error among them stops the inserts below.
            res.AddReturnedValue(await _mavad.RemoveAsync(item.Guid, tryCount, token, tranName), ReturnedState.Ok, nameof(SaveAsync));
            res.AddReturnedValue(await _hazine.RemoveAsync(item.Guid, tryCount, token, tranName), ReturnedState.Ok, nameof(SaveAsync));
            res.AddReturnedValue(await _export.RemoveAsync(item.Guid, tryCount, token, tranName), ReturnedState.Ok, nameof(SaveAsync));
            if (res.HasError)
                return res;
            // Only the raw mavad list is saved, so totals from other EnSystem values are not
            // stored as rows.
            var mav = await item.GetMavadListAsync(EnSystem.Raw, tranName, token);
            if (mav?.ListKala?.Any() ?? false)
            {
                var list = await TolidMavadMapper.Instance.MapListAsync(ContextGuid, mav.ListKala, new List<TolidMavadBusiness>(), tranName, token);
                // Every child row gets a new Guid, so rows inserted after the delete above cannot
                // clash with the old keys. For example, saving the same record twice leaves two
                // different Guid sets over time but only the latest set in the table.
                foreach (var q in list)
                    q.Guid = Guid.NewGuid();
                res!.AddReturnedValue(await _mavad.SaveAsync(list, item.Guid, tryCount, token, tranName), ReturnedState.Ok, nameof(SaveAsync));
            }

            var exp = await item.GetExportListAsync(EnSystem.Raw, tranName, token);
            if (exp?.ListKala?.Any() ?? false)
            {
                var list = await TolidExportMapper.Instance.MapListAsync(ContextGuid, exp.ListKala, new List<TolidExportBusiness>(), tranName, token);
                foreach (var q in list)
                    q.Guid = Guid.NewGuid();
                res!.AddReturnedValue(await _export.SaveAsync(list, item.Guid, tryCount, token, tranName), ReturnedState.Ok, nameof(SaveAsync));
            }

            // Hazine rows are saved as stored on the business object, with no mapping and no new
            // Guids, unlike the mavad and export rows.
            if (item?.HazineList?.Any() ?? false)
                res.AddReturnedValue(await _hazine.SaveAsync(item.HazineList as List<TolidHazineBusiness>, item.Guid, tryCount, token, tranName), ReturnedState.Ok, nameof(SaveAsync));
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            res.AddReturnedValue(ex, "", nameof(SaveAsync));
        }

        return res;
    }

    public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
    {
        throw new NotImplementedException();
    }

    public Task Add2CacheAsync(TolidBusiness item, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Loads every Tolid row, maps it to a business object and then runs three child lookups for
    /// each record, so the number of queries grows with the row count.
    /// </summary>
    public override async Task<IEnumerable<TolidBusiness>> GetAllAsync(CancellationToken token, string tranName)
    {
        var c = await dbContext.GetContextAsync(tranName);
        var dbcontext = (Acc_ModelContext)c;
        try
        {
            var se = dbcontext.Tolid as IQueryable<JallaLio.Entities.Accounting.Tolid.Tolid>;
            var busList = await MapFromDatabase.MapListAsync(ContextGuid, se, default, tranName, token);
            // An empty table gives null, not an empty sequence.
            if (!(busList?.Any() ?? false))
                return default;
            foreach (var q in busList)
            {
                var exportList = await _export.GetAllAsync(q.Guid, token, tranName);
                var hazineList = await _hazine.GetAllAsync(q.Guid, token, tranName);
                var mavadList = await _mavad.GetAllAsync(q.Guid, token, tranName);

                // Export and mavad rows are mapped to OrderDetailBusiness and attached as the Raw
                // lists, the same lists SaveAsync reads back when writing.
                if (exportList?.Any() ?? false)
                {
                    var mavadb = q;
                    await mavadb!.AddExportListAsync(EnSystem.Raw, await TolidExportMapper.Instance.MapListAsync(ContextGuid, exportList,
                        new List<EntityCache.Business.OrderDetailBusiness>(), tranName, token));
                }

                if (mavadList?.Any() ?? false)
                {
                    var mavadb = q;
                    await mavadb.AddMavadListAsync(EnSystem.Raw, await TolidMavadMapper.Instance.MapListAsync(ContextGuid, mavadList,
                        new List<EntityCache.Business.OrderDetailBusiness>(), tranName, token));
                }

                if (hazineList?.Any() ?? false)
                {
                    var mavadb = q;
                    // Hazine rows are attached as loaded, with no mapping step.
                    await mavadb.AddHazineListAsync(hazineList, EnSystem.Raw);
                }
            }

            // Records come back sorted by DateM, earliest first.
            return busList?.OrderBy(q => q.DateM)?.ToList();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
        finally
        {
            // With an empty tranName the context belongs to this call alone and is disposed here;
            // inside a named transaction the caller keeps ownership.
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync(nameof(GetAllAsync));
        }
    }

    /// <summary>
    /// Deletes the child rows before the header, checking for an error after each step, so a
    /// failure leaves the header row in place.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var c = await dbContext.GetContextAsync(tranName);
            var dbcontext = (Acc_ModelContext)c;
            var obj = await dbcontext.Tolid.FirstOrDefaultAsync(q => q.Guid == guid, token);
            // When no row has this guid, the method returns null rather than a result object.
            if (obj == default)
                return default!;
            res.AddReturnedValue(await _export.RemoveAsync(guid, tryCount, token, tranName), ReturnedState.Ok, nameof(RemoveAsync));
            if (res.HasError)
                return res;
            res.AddReturnedValue(await _hazine.RemoveAsync(guid, tryCount, token, tranName), ReturnedState.Ok, nameof(RemoveAsync));
            if (res.HasError)
                return res;
            res.AddReturnedValue(await _mavad.RemoveAsync(guid, tryCount, token, tranName), ReturnedState.Ok, nameof(RemoveAsync));
            if (res.HasError)
                return res;
            // The row is only marked for removal in the context here; this method itself never
            // calls a save on the context.
            dbcontext.Tolid.Remove(obj);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            res.AddReturnedValue(ex, "", nameof(RemoveAsync));
        }

        return res;
    }

    /// <summary>
    /// Loads one record with its child lists; a missing row gives null. Exceptions are logged and
    /// rethrown, unlike in SaveAsync and RemoveAsync.
    /// </summary>
    public override async Task<TolidBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
    {
        var c = await dbContext.GetContextAsync(tranName);
        var dbcontext = (Acc_ModelContext)c;
        TolidBusiness item = default;
        try
        {
            var obj = await dbcontext.Tolid.FirstOrDefaultAsync(q => q.Guid == guid, token);
            if (obj == default)
                return default;
            item = await MapFromDatabase.MapAsync(ContextGuid, obj, default, tranName, token);
            // The three child lists are read by the loaded record's Guid, which is the same as the
            // requested guid.
            var exportList = await _export.GetAllAsync(item.Guid, token, tranName);
            var hazineList = await _hazine.GetAllAsync(item.Guid, token, tranName);
            var mavadList = await _mavad.GetAllAsync(item.Guid, token, tranName);

            if (exportList?.Any() ?? false)
            {
                var mavadb = item;
                // Unlike GetAllAsync, this call passes the extra false, "" and token arguments to
                // AddExportListAsync and AddMavadListAsync.
                await mavadb.AddExportListAsync(EnSystem.Raw, await TolidExportMapper.Instance.MapListAsync(ContextGuid, exportList,
                    new List<OrderDetailBusiness>(), tranName, token), false, "", token);
            }

            if (mavadList?.Any() ?? false)
            {
                var mavadb = item;
                await mavadb.AddMavadListAsync(EnSystem.Raw, await TolidMavadMapper.Instance.MapListAsync(ContextGuid, mavadList,
                    new List<OrderDetailBusiness>(), tranName, token), false, "", token);
            }

            if (hazineList?.Any() ?? false)
            {
                var mavadb = item;
                await mavadb.AddHazineListAsync(hazineList, EnSystem.Raw);
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
        finally
        {
            // The context is disposed only when it was opened for this call alone, that is, when
            // tranName is empty.
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync(nameof(GetAsync));
        }

        return item;
    }

    public override Task<TolidBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
    {
        // Always reads through GetAsync; this repository keeps no separate cache path.
        return GetAsync(guid, token, tranName);
    }

    public override Task<IEnumerable<TolidBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
    {
        return GetAllAsync(token, tranName);
    }

    /// <summary>
    /// Returns the highest stored Id2 plus one. For example, if the largest Id2 is 41 the result is
    /// 42, and an empty table gives 0 + 1 = 1.
    /// </summary>
    public async Task<int> NextId2Async(CancellationToken token, string tranName)
    {
        var c = await dbContext.GetContextAsync(tranName);
        var dbcontext = (Acc_ModelContext)c;

        using (new JaegerMonitor())
        {
            try
            {
                // Sorting by Id2 in descending order and taking one row fetches only the maximum
                // instead of loading the table.
                var obj = await dbcontext.Tolid.OrderByDescending(x => x.Id2).Take(1).SingleOrDefaultAsync(token);
                return (obj?.Id2 ?? 0) + 1;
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
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync(nameof(NextId2Async));
            }
        }
    }

    /// <summary>
    /// Report query; both date bounds are optional and inclusive. For example, date1 = March 1 and
    /// date2 = March 31 keep rows dated from March 1 through March 31, and leaving both null
    /// returns every row.
    /// </summary>
    public async Task<IEnumerable<TolidReportBusiness>> GetAllReportAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
    {
        var c = await dbContext.GetContextAsync(tranName);
        var dbcontext = (Acc_ModelContext)c;
        try
        {
            var se = dbcontext.Tolid as IQueryable<JallaLio.Entities.Accounting.Tolid.Tolid>;
            if (date1.HasValue)
                se = se?.Where(q => q.DateM >= date1.Value);
            if (date2.HasValue)
                se = se?.Where(q => q.DateM <= date2.Value);
            // The filters are applied to the IQueryable before mapping, so they run in the
            // database and only matching rows are converted.
            var busList = await MapToReport.MapListAsync(ContextGuid, se, default, tranName, token);
            // No matching rows gives null; otherwise the rows are sorted by DateM, earliest first.
            if (busList is null || !busList.Any())
                return default;
            return busList?.OrderBy(q => q.DateM)?.ToList();
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync(nameof(GetAllReportAsync));
        }
    }

    public Task<TolidBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
    {
        // Same as GetAsync: it loads the header row and attaches its child lists.
        return GetAsync(guid, token, tranName);
    }

    Task<List<TolidBusiness>> IEntityRepository<TolidBusiness, TolidReportBusiness>.GetAllNotSentAsync(CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    public Task ClearCachedAsync(CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }
}
