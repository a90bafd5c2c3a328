/*
 * Reads and deletes CheckedSave rows filtered by report type and entity guid, using an EF Core
 * context obtained from dbContext.GetContextAsync for the given transaction name. Reads load the
 * matching rows and convert each one to a CheckedSaveBusiness through the nested mapper. The
 * deletes only mark rows as removed in the context; nothing here calls SaveChanges, so they take
 * effect only when that context is saved. A read run without a transaction name disposes its own
 * context. Dispose clears the mapper, and MapFromDatabase and MapToDatabase return null after
 * that.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System.Threading;

namespace JallaLio.Persistence.Repositories.Accounting;

/// <summary>
/// Subclasses must supply the delete that also matches a detail guid and takes a try count;
/// HasStatus and HasModified are fixed to true for all of them.
/// </summary>
internal abstract class CheckedSavePersistenceRepositoryBase
    : PersistenceRepository<CheckedSaveBusiness, CheckedSave>, ICheckedSaveRepository
{
    /// <summary>
    /// One instance serves both mapping directions; Dispose sets it to null, and both mapping
    /// properties then return null.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    public override bool HasStatus => true;

    public override bool HasModified => true;

    public CheckedSavePersistenceRepositoryBase(ContextHolder db) : base(db)
    {
    }

    public abstract Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid,
        Guid detailGuid, short tryCount, CancellationToken token, string tranName);

    /// <summary>
    /// Loads every row whose ReportType and EntityGuid match, materializes the rows with ToList,
    /// then maps each to a CheckedSaveBusiness under this repository's ContextGuid; errors are
    /// logged and rethrown.
    /// </summary>
    public async Task<IEnumerable<CheckedSaveBusiness>> GetAllAsync(checkedTablReportType reportType,
        Guid hesabGuid,
        bool? status,
        CancellationToken token, string tranName)
    {
        using var j = new JaegerMonitor(nameof(GetAllAsync));
        Global_ModelContext db = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
        try
        {
            return await MapFromDatabase.MapListAsync(ContextGuid,
                db.CheckedSaves.Where(q => q.ReportType == reportType && q.EntityGuid == hesabGuid)
                .ToList(), null, tranName, token);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
        finally
        {
            // An empty tranName means the context was taken only for this call, so it is disposed
            // here; a named context is left open for later calls in the same transaction.
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync();
        }
    }

    /// <summary>
    /// Removes at most one row, the first whose ReportType and EntityGuid match and whose DateM
    /// lies between d1 and d2 with both ends included; any further matching rows stay in place.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid tafsilGuid, DateTime d1,
        DateTime d2, CancellationToken token, string tranName)
    {

        // A transaction name is required because this method neither saves nor disposes the
        // context it uses.
        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        Global_ModelContext db = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
        // The returned info is left empty; failures reach the caller as exceptions instead.
        ReturnedSaveFuncInfo ret = new();
        try
        {
            CheckedSave dbCheckedSave = await db.CheckedSaves.FirstOrDefaultAsync(q =>
                q.ReportType == reportType && q.EntityGuid == tafsilGuid &&
                q.DateM >= d1 && q.DateM <= d2, token);

            // With no match the context is left unchanged and the same empty info is returned.
            if (dbCheckedSave != null)
                db.CheckedSaves.Remove(dbCheckedSave);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }

        return ret;
    }

    /// <summary>
    /// Marks every row with the given ReportType and EntityGuid as deleted in the named
    /// transaction's context; if nothing matches, an empty list is passed and nothing is removed.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid, CancellationToken token, string tranName)
    {
        using var j = new JaegerMonitor(nameof(DeleteAsync));

        if (string.IsNullOrEmpty(tranName))
            throw new ArgumentNullException(nameof(tranName));

        Global_ModelContext db = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            var t = db.CheckedSaves
                .Where(q => q.ReportType == reportType && q.EntityGuid == hesabGuid);

            // The rows are materialized first so that RemoveRange receives tracked entities to
            // mark as deleted.
            var cs = t?.ToList();

            if (cs?.Count >= 0)
                db.CheckedSaves.RemoveRange(cs);

        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }

        return ret;
    }
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// A second call returns at once because of the IsDisposed flag; exceptions from base disposal
    /// are logged and not rethrown.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (IsDisposed)
                return;

            IsDisposed = true;
            Mapper = null;
            base.Dispose();

        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }

    public override IItemAsyncMapper<CheckedSave, CheckedSaveBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<CheckedSaveBusiness, CheckedSave> MapToDatabase => Mapper;

    /// <summary>
    /// Only the async mappers are available; reading this property throws.
    /// </summary>
    public override IItemMapper<CheckedSave, CheckedSaveBusiness> MapFromDatabaseNoneAsync
    {
        get => throw new NotSupportedException();
    }
    /// <summary>
    /// Copies the same seven fields in both directions. A null source yields null, and a supplied
    /// destination is filled in place instead of being replaced.
    /// </summary>
    private class mapper : IItemAsyncMapper<CheckedSaveBusiness, CheckedSave>,
        IItemAsyncMapper<CheckedSave, CheckedSaveBusiness>
    {


        public Task<CheckedSave> MapAsync(string contextGuid, CheckedSaveBusiness source,
            CheckedSave destination = null, string tranName = "", CancellationToken token = new())
        {
            using var j = new JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new CheckedSave();
                }


                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.EntityGuid = source.EntityGuid;
                destination.IsDebit = source.IsDebit;
                destination.ReportType = source.ReportType;
                destination.DateM = source.DateM;
                destination.DetailGuid = source.DetailGuid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<CheckedSaveBusiness> MapAsync(string contextGuid, CheckedSave source,
            CheckedSaveBusiness destination = null, string tranName = "", CancellationToken token = new())
        {
            using var j = new JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new CheckedSaveBusiness(contextGuid);
                }
                // ContextGuid is overwritten even on a supplied destination, so the result always
                // carries the caller's context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.EntityGuid = source.EntityGuid;
                destination.IsDebit = source.IsDebit;
                destination.ReportType = source.ReportType;
                destination.DateM = source.DateM;
                destination.DetailGuid = source.DetailGuid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// List mapping is delegated to MapperUtilities, with this mapper passed as the per-item
        /// mapper.
        /// </summary>
        public Task<List<CheckedSave>> MapListAsync(string contextGuid,
     IEnumerable<CheckedSaveBusiness> source, List<CheckedSave> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<CheckedSaveBusiness>> MapListAsync(string contextGuid,
            IEnumerable<CheckedSave> source, List<CheckedSaveBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
