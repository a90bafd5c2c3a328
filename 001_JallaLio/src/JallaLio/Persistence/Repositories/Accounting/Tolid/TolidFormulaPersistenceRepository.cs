/*
 * Stores production formulas (TolidFormula rows) together with their three child collections
 * (mavad, hazine and export rows) through one shared ContextHolder, which the three child
 * repositories built in the constructor also use. Saving writes the header row first, then deletes
 * every child row for that Guid and re-inserts the lists the business object currently holds.
 * Removing works in reverse: children go first and the header last. Reads map rows with the nested
 * two-way mapper, and any read done without a transaction name disposes its context when it
 * finishes.
 */
#nullable disable
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Model;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core.Repository.Accounting.Tolid;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid;

internal class TolidFormulaPersistenceRepository : PersistenceRepository<TolidFormulaBusiness, TolidFormula>,
    ITolidFormulaRepository
{
    /// <summary>
    /// Child repositories, created in the constructor on the same context holder as this one and
    /// released in Dispose.
    /// </summary>
    private TolidFormulaExportPersistenceRepository _export;
    private TolidFormulaHazinePersistenceRepository _hazine;
    private TolidFormulaMavadPersistenceRepository _mavad;
    /// <summary>
    /// One instance serves both mapping directions, so MapFromDatabase and MapToDatabase return the
    /// same object.
    /// </summary>
    private mapper Mapper { get; } = new();
    public bool IsDisposed { get; set; }

    public override IItemAsyncMapper<TolidFormula, TolidFormulaBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<TolidFormulaBusiness, TolidFormula> MapToDatabase => Mapper;
    public override bool HasStatus => false;
    public override bool HasModified => true;

    /// <summary>
    /// If building any child repository throws, the error is only logged, and that field and the
    /// ones after it stay null.
    /// </summary>
    internal TolidFormulaPersistenceRepository(ContextHolder context) : base(context)
    {
        using (new JaegerMonitor())
        {
            try
            {
                dbContext = context;
                _mavad = new TolidFormulaMavadPersistenceRepository(context);
                _hazine = new TolidFormulaHazinePersistenceRepository(context);
                _export = new TolidFormulaExportPersistenceRepository(context);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }

    /// <summary>
    /// The IsDisposed guard makes a second call return at once. The context and the children are
    /// cleared to null so later use of this instance fails on null rather than reaching a disposed
    /// object.
    /// </summary>
    public override void Dispose()
    {
        try
        {


            if (IsDisposed) return;
            IsDisposed = true;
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
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// Replaces the formula and all of its children. Each step adds its result to res and returns
    /// early once res.HasError is set. A thrown exception is logged and stored in res rather than
    /// rethrown, so callers must check the returned info.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(TolidFormulaBusiness item, CancellationToken token,
        string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            var formul = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
            res.AddReturnedValue(
                await dbcontext.AddOrUpdateAsync(formul, formul.Guid));

            if (res.HasError)
            {
                return res;
            }

            // Every existing child row of all three kinds is deleted before the save, so a list
            // that is now empty or missing leaves no rows behind.
            res.AddReturnedValue(await _mavad.RemoveAsync(item.Guid, token, tranName));

            if (res.HasError)
            {
                return res;
            }

            res.AddReturnedValue(await _hazine.RemoveAsync(item.Guid, token, tranName));

            if (res.HasError)
            {
                return res;
            }

            res.AddReturnedValue(await _export.RemoveAsync(item.Guid, token, tranName));

            if (res.HasError)
            {
                return res;
            }

            // The material list comes from the business object for EnSystem.Tolid and is mapped
            // from its ListKala items into TolidFormulaMavadBusiness before it is saved under
            // item.Guid. The step is skipped when the list is null or has no items.
            var mavadList = await item.GetMavadListAsync(EnSystem.Tolid, token: token, tranName: tranName);

            if (mavadList != null && mavadList.ListKala.Count > 0)
            {
                res.AddReturnedValue(await _mavad.SaveAsync(
                    await EntityCache.Mapping.BusinessMappers.Accounting.Tolid.TolidMavadMapper.Instance.MapListAsync(
                        ContextGuid, mavadList.ListKala, new List<TolidFormulaMavadBusiness>(), tranName, token), item.Guid, token, tranName));
            }

            var exportList =
                await item.GetExportListAsync(EnSystem.Tolid, token: token, tranName: tranName);

            // Export lines follow the same path as the material list, mapped through
            // TolidExportMapper.
            if (exportList != null && exportList.ListKala.Any())
            {
                res.AddReturnedValue(await _export.SaveAsync(
                    await EntityCache.Mapping.BusinessMappers.Accounting.Tolid.TolidExportMapper.Instance.MapListAsync(
                        ContextGuid, exportList.ListKala, new List<TolidFormulaExportBusiness>(), tranName, token), item.Guid, token, tranName));
            }

            // Cost rows are saved as they are, with no mapping.
            if (item.HazineList != null && item.HazineList.Count > 0)
            {
                res.AddReturnedValue(await _hazine.SaveAsync(item.HazineList as List<TolidFormulaHazineBusiness>, item.Guid, token, tranName));
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }

        return res;
    }

    /// <summary>
    /// Returns null, not an empty sequence, when the table has no rows. Cancellation, and the two
    /// exception messages checked below, reach the caller as OperationCanceledException. Any other
    /// error is logged and rethrown.
    /// </summary>
    public override async Task<IEnumerable<TolidFormulaBusiness>> GetAllAsync(CancellationToken token, string tranName)
    {
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        try
        {
            var fList = dbcontext.TolidFormulas.AsQueryable();
            // The Any() call is a separate database round trip before ToList loads the rows.
            if (fList == null || !fList.Any()) return null;

            return await MapFromDatabase.MapListAsync(ContextGuid, fList.ToList(), null, tranName, token);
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
            // Without a transaction name the context belongs to this call alone and is disposed
            // here. Inside a named transaction it stays open for the other steps that share it.
            if (string.IsNullOrEmpty(tranName))
            {
                await dbcontext.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Returns an empty result with no error when no formula has this Guid.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            var mod = await dbcontext.TolidFormulas.FirstOrDefaultAsync(p => p.Guid == guid, token);
            if (mod == null)
            {
                return res;
            }



            // Children are removed in the order export, hazine, mavad, and the header is dropped
            // only after all three succeed.
            res.AddReturnedValue(await _export.RemoveAsync(guid, token, tranName));

            if (res.HasError)
            {
                return res;
            }

            res.AddReturnedValue(await _hazine.RemoveAsync(guid, token, tranName));
            if (res.HasError)
            {
                return res;
            }

            res.AddReturnedValue(await _mavad.RemoveAsync(guid, token, tranName));
            if (res.HasError)
            {
                return res;
            }

            // Only marks the entity as deleted in the context. No save is called in this method.
            dbcontext.TolidFormulas.Remove(mod);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }

        return res;
    }

    /// <summary>
    /// Builds the full business object: the header, then the export, material and cost lists.
    /// SingleOrDefaultAsync throws if more than one row shares the Guid. It returns null when none
    /// match.
    /// </summary>
    public override async Task<TolidFormulaBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
    {
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        try
        {
            var form = await dbcontext.TolidFormulas.SingleOrDefaultAsync(q => q.Guid == guid, token);
            if (form == null)
            {
                return null;
            }

            var formul = await MapFromDatabase.MapAsync(ContextGuid, form, null, tranName, token);
            // All three child lists are read before any of them is attached, and each is attached
            // only when it has at least one row.
            var exportList = await _export.GetAllAsync(guid, token, tranName);
            var mavadList = await _mavad.GetAllAsync(guid, token, tranName);
            var hazineList = await _hazine.GetAllAsync(guid, token, tranName);
            if (exportList?.Any() == true)
            {
                // Export rows are mapped into OrderDetailBusiness items, the shape
                // AddExportListAsync takes.
                var dr = await EntityCache.Mapping.BusinessMappers.Accounting.Tolid.TolidExportMapper.Instance.MapListAsync(ContextGuid, exportList, new List<EntityCache.Business.OrderDetailBusiness>(), tranName, token);

                // The first argument is a caller tag built from nameof, here
                // "TolidFormulaPersistenceRepository=>GetAsync_1". The mavad call below uses the
                // "_2" suffix.
                await formul.AddExportListAsync($"{nameof(TolidFormulaPersistenceRepository)}=>{nameof(GetAsync)}_1", EnSystem.Tolid,
                    dr, false, tranName, token);
            }

            if (mavadList?.Any() == true)
            {
                var dr = await EntityCache.Mapping.BusinessMappers.Accounting.Tolid.TolidMavadMapper.Instance.MapListAsync(ContextGuid, mavadList, new List<EntityCache.Business.OrderDetailBusiness>(), tranName, token);
                await formul.AddMavadListAsync($"{nameof(TolidFormulaPersistenceRepository)}=>{nameof(GetAsync)}_2", EnSystem.Tolid,
                    dr, false, tranName, token);
            }

            if (hazineList?.Any() == true)
            {
                // Cost rows are handed over as they are, with CancellationToken.None instead of
                // the caller's token.
                await formul.AddHazineListAsync(hazineList, EnSystem.Tolid, CancellationToken.None);
            }

            return formul;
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
                await dbcontext.DisposeAsync();
            }
        }
    }

    public override Task<TolidFormulaBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
    {
        return GetAsync(guid, token, tranName);
    }

    /// <summary>
    /// The status argument is ignored, in line with HasStatus being false, and every formula is
    /// returned.
    /// </summary>
    public override Task<IEnumerable<TolidFormulaBusiness>> GetAllAsync(bool? status, CancellationToken token,
        string tranName)
    {
        return GetAllAsync(token, tranName);
    }

    /// <summary>
    /// Finds formulas that have an export line for the given product. For example, with export rows
    /// (master A, product P) and (master B, product Q), passing P returns only formula A. It
    /// returns null when the table is empty or no export row matches.
    /// </summary>
    public async Task<List<TolidFormulaBusiness>> GetAllByProductAsync(Guid prdGuid, CancellationToken token,
        string tranName)
    {
        var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
        try
        {
            var fList = dbcontext.TolidFormulas.AsQueryable();
            if (fList == null || !fList.Any()) return null;
            var exportList = dbcontext.TolidFormulaExports.Where(q => q.ProductGuid == prdGuid);
            if (exportList?.Any() != true)
            {
                return null;
            }

            // The inner lambda reuses the name q, which shadows the outer one. The Contains over
            // the projected MasterGuid values keeps the filter inside one query instead of loading
            // the export rows.
            fList = fList.Where(q =>
                exportList.Select(q => q.MasterGuid).Contains(q.Guid));

            return await MapFromDatabase.MapListAsync(ContextGuid, fList.ToList(), null, tranName, token);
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
                await dbcontext.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// Copies the five shared columns both ways. A null source gives a null result, and a
    /// destination that is passed in is filled instead of a new one being created.
    /// </summary>
    private class mapper : IItemAsyncMapper<TolidFormulaBusiness, TolidFormula>,
        IItemAsyncMapper<TolidFormula, TolidFormulaBusiness>
    {
        public Task<TolidFormula> MapAsync(string contextGuid, TolidFormulaBusiness source,
            TolidFormula destination = null,
            string tranName = "", CancellationToken token = default)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A new entity is created only when the caller did not pass one, so an
                    // existing tracked instance can be updated in place.
                    destination ??= new();

                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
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

        public Task<TolidFormulaBusiness> MapAsync(string contextGuid, TolidFormula source,
            TolidFormulaBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // The business object takes the context Guid both through its constructor and
                    // through the assignment below, so a reused destination is also moved onto the
                    // current context.
                    destination ??= new(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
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
        /// List mapping is delegated to MapperUtilities with this mapper as the item mapper. The
        /// cancellation token is not passed on.
        /// </summary>
        public Task<List<TolidFormula>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaBusiness> source,
            List<TolidFormula> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<TolidFormulaBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormula> source,
            List<TolidFormulaBusiness> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
