/*
 * Persists production formulas ("Tolid" formulas) and their three child lists (Mavad, Hazine and
 * Export rows) through Entity Framework Core. The formula header is converted by the nested
 * mapper, while each child list goes through its own child repository, and all of them are built
 * on the same ContextHolder. Saving replaces the children: it writes the header, deletes every
 * existing child row for that Guid, then writes the item's current lists again. Reads load the
 * header and reattach the child lists. When no transaction name is given, read methods dispose the
 * context they used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid.Base;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers.Accounting.Tolid;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Base;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid;

internal class TolidFormulaPersistenceRepository : PersistenceRepository<TolidFormulaBusiness, TolidFormula>,
    ITolidFormulaRepository
{
    #region Props

    /// <summary>
    /// The same mapper instance handles both directions, so header conversion is kept in one place.
    /// </summary>
    public override IItemAsyncMapper<TolidFormula, TolidFormulaBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<TolidFormulaBusiness, TolidFormula> MapToDatabase => Mapper;

    private TolidFormulaPersistenceRepository.mapper Mapper { get; } = new();

    public override IItemMapper<TolidFormula, TolidFormulaBusiness> MapFromDatabaseNoneAsync
    {
        // Only async mapping is supported, so callers must use MapFromDatabase instead of this
        // property.
        get { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Dispose sets this flag before releasing anything, so a second call returns at once.
    /// </summary>
    public bool IsDisposed { get; set; }

    /// <summary>
    /// Child repositories for the Export, Hazine and Mavad rows. Their methods are called with the
    /// formula's Guid, and each one is built on the same ContextHolder as this repository.
    /// </summary>
    private TolidFormulaExportPersistenceRepository _export;
    private TolidFormulaHazinePersistenceRepository _hazine;
    private TolidFormulaMavadPersistenceRepository _mavad;


    /// <summary>
    /// Without a status column, GetAllAsync(bool?, ...) ignores its status argument and returns
    /// every formula.
    /// </summary>
    public override bool HasStatus => false;

    /// <summary>
    /// Modified is copied in both mapper directions.
    /// </summary>
    public override bool HasModified => true;

    #region Constructor

    internal TolidFormulaPersistenceRepository(ContextHolder context) : base(context)
    {
        using (new JaegerMonitor())
        {
            // Any exception other than ThreadAbortException is logged and not rethrown, so a child
            // field that was not yet assigned stays null.
            try
            {
                dbContext = context;
                _mavad = new(context);
                _hazine = new(context);
                _export = new(context);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }

    #endregion

    #endregion

    #region Methods

    public override void Dispose()
    {
        try
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            // Exceptions are only logged. Because IsDisposed is already true, a disposal that
            // failed partway through is not tried again.
            dbContext?.Dispose();
            dbContext = null;
            _export?.Dispose();
            _export = null;
            _hazine?.Dispose();
            _hazine = null;
            _mavad?.Dispose();
            _mavad = null;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Errors are collected in the returned ReturnedSaveFuncInfo rather than thrown, so callers
    /// must check HasError. Child writes use the same transaction name as the header.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(TolidFormulaBusiness item, short tryCount,
        CancellationToken token, string tranName = "")
    {
        var res = new ReturnedSaveFuncInfo();
        var dbcontext = await dbContext.GetContextAsync(tranName);
        try
        {
            TolidFormula formula = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
            res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(formula, formula.Guid));
            // If the header write fails, the method stops before touching child rows.
            if (res.HasError)
                return res;

            // For Mavad
            res.AddReturnedValue(
                await _mavad.RemoveAsync(((BaseTolidBusiness)item).Guid, tryCount, token,
                    tranName));

            // All three child lists are removed before the new ones are written. For example, a
            // formula that had 3 Mavad rows and now has 2 ends with exactly those 2, and no stale
            // row survives.
            res.AddReturnedValue(
                await _hazine.RemoveAsync(((BaseTolidBusiness)item).Guid, tryCount, token,
                    tranName));

            res.AddReturnedValue(
                await _export.RemoveAsync(((BaseTolidBusiness)item).Guid, tryCount, token,
                    tranName));
            // Any failed removal stops the save, so the new children are never written over rows
            // that were only partly deleted.
            if (res.HasError)
                return res;

            // Mavad rows are saved only when the list exists and ListKala holds at least one
            // entry. They are converted from the business list with TolidMavadMapper and saved
            // under the formula's Guid.
            var mavadList = await ((BaseTolidBusiness)item).GetMavadListAsync(EnSystem.Accounting, tranName, token);
            if (mavadList != null)
                if (mavadList.ListKala.Count > 0)
                {
                    // Convert MavadListBusiness To  TolidFormulaMavadBusinesss
                    List<TolidFormulaMavadBusiness> lstMavadBusiness =
                        await TolidMavadMapper.Instance.MapListAsync(ContextGuid, mavadList.ListKala,
                            new List<TolidFormulaMavadBusiness>(), token: token);

                    res.AddReturnedValue(await _mavad.SaveAsync(lstMavadBusiness,
                        ((BaseTolidBusiness)item).Guid, tryCount, token, tranName));
                }

            var exportList = await ((BaseTolidBusiness)item).GetExportListAsync(EnSystem.Accounting, tranName, token);
            // A null list, a null ListKala or an empty ListKala all skip the Export save.
            if (exportList?.ListKala?.Any() == true)
            {
                // Convert ExportListBusiness To  TolidFormulaExportBusinesss
                List<TolidFormulaExportBusiness> lstExportBusiness =
                    await TolidExportMapper.Instance.MapListAsync(ContextGuid, exportList.ListKala,
                        new List<TolidFormulaExportBusiness>(), tranName, token);

                res.AddReturnedValue(await _export.SaveAsync(lstExportBusiness,
                    ((BaseTolidBusiness)item).Guid, tryCount, token, tranName));
            }

            // The "as" cast gives null when HazineList is not a List<TolidFormulaHazineBusiness>,
            // and that null is what gets passed to the Hazine save.
            if (((BaseTolidBusiness)item).HazineList != null
                && ((BaseTolidBusiness)item).HazineList.Count > 0)
            {
                res.AddReturnedValue(
                    await _hazine.SaveAsync(
                        ((BaseTolidBusiness)item).HazineList as List<TolidFormulaHazineBusiness>,
                        ((BaseTolidBusiness)item).Guid, tryCount, token,
                        tranName));
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex, "", "SaveAsync");
        }

        return res;
    }

    /// <summary>
    /// Only formula headers are mapped here; child lists are not loaded, unlike in GetAsync. When
    /// there are no rows, the result is null rather than an empty sequence.
    /// </summary>
    public override async Task<IEnumerable<TolidFormulaBusiness>> GetAllAsync(CancellationToken token,
        string tranName = "")
    {
        Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        try
        {
            var res = dbcontext.TolidFormulas;

            if (res == null || !res.Any())
                return null;

            return await MapFromDatabase.MapListAsync(ContextGuid, res.ToList(), null, tranName,
                token: token);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            // Inside a named transaction the context belongs to that transaction, so it is left
            // open for later calls.
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync();
        }
    }

    /// <summary>
    /// An unknown Guid returns an empty result with no error. Children are removed in the order
    /// Export, Hazine, Mavad, and the method stops at the first error.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token,
        string tranName = "")
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            var obj = await dbcontext.TolidFormulas
                .FirstOrDefaultAsync(p => p.Guid == guid, token);

            if (obj == null)
                return res;

            res.AddReturnedValue(await _export.RemoveAsync(guid, tryCount, token, tranName));
            if (res.HasError)
                return res;

            res.AddReturnedValue(await _hazine.RemoveAsync(guid, tryCount, token, tranName));
            if (res.HasError)
                return res;

            res.AddReturnedValue(await _mavad.RemoveAsync(guid, tryCount, token, tranName));
            if (res.HasError)
                return res;

            // EF Core's Remove only marks the header as Deleted in the context; nothing here calls
            // SaveChanges or disposes the context.
            dbcontext.TolidFormulas.Remove(obj);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex, "", "RemoveAsync");
        }

        return res;
    }

    /// <summary>
    /// SingleOrDefaultAsync throws if two formulas share the Guid. Unlike SaveAsync and
    /// RemoveAsync, exceptions here are logged and rethrown instead of being returned in a result.
    /// </summary>
    public override async Task<TolidFormulaBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = "")
    {
        Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        try
        {
            var res = await dbcontext.TolidFormulas
                .SingleOrDefaultAsync(q => q.Guid == guid, token);
            if (res == null)
                return null;

            var busList = await MapFromDatabase.MapAsync(ContextGuid, res, tranName:
                tranName, token: token);

            // The child rows are read through the child repositories, converted to
            // OrderDetailBusiness lists, and attached to the business object. Empty or null lists
            // are skipped.
            var exportList = await _export.GetAllAsync(guid, token, tranName);
            var mavadList = await _mavad.GetAllAsync(guid, token, tranName);
            var hazineList = await _hazine.GetAllAsync(guid, token, tranName);

            if (exportList?.Any() == true)
            {
                List<OrderDetailBusiness> exp = await TolidExportMapper.Instance.MapListAsync(ContextGuid, exportList,
                    new List<OrderDetailBusiness>(), tranName, token);
                await ((BaseTolidBusiness)busList).AddExportListAsync((EnSystem)EnumParam.ENSystemName.Accounting, exp, tranName: tranName,
                    token: token);
            }

            if (mavadList?.Any() == true)
            {
                List<OrderDetailBusiness> mvd = await TolidMavadMapper.Instance.MapListAsync(ContextGuid, mavadList,
                    new List<OrderDetailBusiness>(), tranName, token);
                await ((BaseTolidBusiness)busList).AddMavadListAsync((EnSystem)EnumParam.ENSystemName.Accounting, mvd, tranName: tranName,
                    token: token);
            }

            if (hazineList?.Any() == true)
            {
                await ((BaseTolidBusiness)busList).AddHazineListAsync(hazineList, EnSystem.Accounting);
            }

            return busList;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync();
        }
    }

    /// <summary>
    /// Uses the same path as GetAsync, so the result includes the child lists.
    /// </summary>
    public override Task<TolidFormulaBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token,
        string tranName = "") =>
        GetAsync(guid, token, tranName);

    public override Task<IEnumerable<TolidFormulaBusiness>> GetAllAsync(bool? status, CancellationToken token,
        string tranName = "") => GetAllAsync(token, tranName);

    /// <summary>
    /// Returns the formulas that have at least one Export row whose ProductGuid matches. For
    /// example, with Export rows (A, P1) and (B, P2), prdGuid P1 gives [A]. Null is returned when
    /// there are no formulas at all or no matching Export row.
    /// </summary>
    public async Task<List<TolidFormulaBusiness>> GetAllByProductAsync(Guid prdGuid, CancellationToken token,
        string tranName = "")
    {
        Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

        try
        {
            var res = dbcontext.TolidFormulas;

            if (res == null || !res.Any())
                return null;

            var exportList = dbcontext.TolidFormulaExports.Where(q =>
                q.ProductGuid == prdGuid);

            if (exportList == null || !exportList.Any())
                return null;

            // Both queries stay IQueryable, so EF Core can translate the Contains over MasterGuid
            // into one database query.
            var tolidFormula = res?.Where(q => exportList.Select(q => q.MasterGuid).Contains(q.Guid));
            // The deferred query is enumerated inside MapListAsync. It has to be awaited here,
            // before the finally block disposes the context.
            return await MapFromDatabase.MapListAsync(ContextGuid, tolidFormula, token: token);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbcontext.DisposeAsync();
        }
    }

    #endregion

    /// <summary>
    /// Copies five header fields, DateM, Description, Guid, Modified and Title, between the entity
    /// and the business object. Child lists are handled by the repository.
    /// </summary>
    private class mapper : IItemAsyncMapper<TolidFormulaBusiness, TolidFormula>,
        IItemAsyncMapper<TolidFormula, TolidFormulaBusiness>
    {
        public Task<TolidFormula> MapAsync(string contextGuid, TolidFormulaBusiness source,
            TolidFormula destination = null, string tranName = "", CancellationToken token = default)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // A null source maps to null, whatever destination was passed in.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A destination that is passed in is updated in place, and a new one is
                    // created only when none is given.
                    if (destination is null)
                    {
                        destination = new();
                    }

                    destination.DateM = ((BaseTolidBusiness)source).DateM;
                    destination.Description = source.Description;
                    destination.Guid = ((BaseTolidBusiness)source).Guid;
                    destination.Modified = ((BaseTolidBusiness)source).Modified;
                    destination.Title = source.Title;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
        }

        public Task<TolidFormulaBusiness> MapAsync(string contextGuid, TolidFormula source,
            TolidFormulaBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        // A new business object is created with the context Guid, and ContextGuid
                        // is also set on a reused destination, so both cases carry the caller's
                        // context.
                        destination = new(contextGuid);
                    }

                    ((BaseTolidBusiness)destination).ContextGuid = contextGuid;
                    ((BaseTolidBusiness)destination).DateM = source.DateM;
                    destination.Description = source.Description;
                    ((BaseTolidBusiness)destination).Guid = source.Guid;
                    ((BaseTolidBusiness)destination).Modified = source.Modified;
                    destination.Title = source.Title;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
        }

        /// <summary>
        /// The list overloads hand each element to MapperUtilities, which uses this same mapper for
        /// the per-item conversion.
        /// </summary>
        public Task<List<TolidFormula>> MapListAsync(string contextGuid,
            IEnumerable<TolidFormulaBusiness> source,
            List<TolidFormula> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<TolidFormulaBusiness, TolidFormula>(source, contextGuid, this,
                destination,
                tranName);
        }

        public Task<List<TolidFormulaBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormula> source,
            List<TolidFormulaBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return
                MapperUtilities.MapListAsync<TolidFormula, TolidFormulaBusiness>(source, contextGuid, this, destination,
                    tranName);
        }
    }
}
