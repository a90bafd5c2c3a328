/*
 * Loads and saves the TolidHazine rows that belong to one master record, converting between the
 * database entity and its business object through a nested two-way mapper. SaveAsync first removes
 * stored rows of that master whose Guid is missing from the incoming list, then passes the list to
 * the base repository's save. GetAllAsync queries the master's rows, maps each one and adds it to
 * the given TolidBusiness. Both methods take a transaction name that selects the context from the
 * shared holder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting.Tolid;
using JallaLio.Model;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core.Repository.Accounting.Tolid;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid;

internal class TolidHazinePersistenceRepository : PersistenceMasterRepository<TolidHazineBusiness, TolidHazine>, ITolidHazineRepository
{

    #region Fields

    /// <summary>
    /// Set on the first Dispose call so that later calls return before touching Mapper or the base
    /// again.
    /// </summary>
    private bool _isDisposed;

    #endregion Fields

    #region Properties

    /// <summary>
    /// Both mapping directions are served by the single mapper instance held in Mapper.
    /// </summary>
    public override IItemAsyncMapper<TolidHazine, TolidHazineBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<TolidHazineBusiness, TolidHazine> MapToDatabase => Mapper;
    /// <summary>
    /// Dispose sets this to null, so after disposal both mapping properties return null.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    #endregion Properties

    #region Constructors

    public TolidHazinePersistenceRepository(ContextHolder dbContext) : base(dbContext)
    {
    }

    #endregion Constructors

    #region Functions

    /// <summary>
    /// Example: the database holds A, B and C for masterGuid and list holds A and D; B and C are
    /// marked for removal, and A and D go to the base save. A null or empty list removes nothing,
    /// because no Guid set is built, and then returns without saving.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SaveAsync(Guid masterGuid, List<TolidHazineBusiness> list, CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            // The holder's context is cast to Acc_ModelContext; the null-forgiving operator
            // assumes the cast succeeds.
            var context = ((await dbContext.GetContextAsync(tranName).ConfigureAwait(false)) as Acc_ModelContext)!;
            // The query is deferred, so each Any call and the removal filter below run against the
            // database.
            var hazineList = context.TolidHazines.Where(q => q.MasterGuid == masterGuid);
            if (hazineList != null && hazineList.Any())
            {
                List<Guid>? existGuidList = list?.Select(q => q.Guid).ToList();
                if (existGuidList?.Any() == true)
                {
                    // With Entity Framework Core, the Contains call on the in-memory Guid list is
                    // translated into a set-membership filter in SQL.
                    var dbRemovingList = hazineList.Where(q => existGuidList.Contains(q.Guid) == false);
                    if (dbRemovingList != null && dbRemovingList.Any())
                        context.TolidHazines.RemoveRange(dbRemovingList);
                }
            }

            if (res.HasError)
            {
                return res;
            }

            if (list?.Any() != true)
            {
                return res;
            }

            // The list is copied into a new collection before the base save, and the base result
            // is merged into res.
            var ress =await base.SaveAsync([.. list!], masterGuid, token, tranName).ConfigureAwait(false);
            res.AddReturnedValue(ress);
        }
        catch (Exception ex)
        {
            // Exceptions are logged and folded into the returned result instead of being rethrown.
            WebErrorLog.Instance.StartLog(ex, "");
            res.AddReturnedValue(ex);
        }
        return res;
    }

    /// <summary>
    /// Adds every stored row of the master to the given tolid; nothing is returned, and an empty
    /// result leaves tolid unchanged.
    /// </summary>
    public async Task GetAllAsync(TolidBusiness tolid, CancellationToken token, string tranName)
    {
        if (IsDisposed)
            throw new ObjectDisposedException(GetType().Name);

        using var j = new JaegerMonitor();
        var context = ((await dbContext.GetContextAsync(tranName).ConfigureAwait(false)))!;
        try
        {
            var hazines = ((Acc_ModelContext)context).TolidHazines.Where(x => x.MasterGuid == tolid.Guid);
            if (hazines != null && hazines.Any())
                foreach (var h in hazines!)
                {
                    // Each row is mapped into a new business object built with the repository's
                    // context Guid, then attached through AddHazineAsync under EnSystem.Acc.
                    TolidHazineBusiness b = await MapFromDatabase.MapAsync(Context.Guid, h, new TolidHazineBusiness(ContextGuid), tranName, token).ConfigureAwait(false);
                    await tolid.AddHazineAsync(b, EnSystem.Acc).ConfigureAwait(false);
                }
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Errors whose message matches a user cancellation or a closed connection are rethrown
            // as OperationCanceledException, so callers handle them like cancellation; any other
            // error is logged and rethrown.
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }
            WebErrorLog.Instance.StartLog(ex, "");
            throw;
        }
        finally
        {
            // Without a transaction name the context belongs to this call and is disposed here;
            // with one, it stays open for the other calls in that transaction.
            if (string.IsNullOrEmpty(tranName))
                await context.DisposeAsync().ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Calling this more than once is harmless, and any exception is logged rather than rethrown.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            Mapper = null!;
            base.Dispose();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, "");
        }
    }

    #endregion Functions

    #region Class

    /// <summary>
    /// Converts in both directions; each MapAsync returns null for a null source and fills the
    /// given destination, or a new object, field by field.
    /// </summary>
    private class mapper : IItemAsyncMapper<TolidHazine, TolidHazineBusiness>,
        IItemAsyncMapper<TolidHazineBusiness, TolidHazine>
    {
        public async Task<TolidHazineBusiness> MapAsync(string contextGuid, TolidHazine source, TolidHazineBusiness? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination!;
                }

                if (destination is null)
                    destination = new TolidHazineBusiness(contextGuid);

                destination.Guid = source.Guid;
                // Modified is copied from the stored row when loading; it is stamped with the local
                // time only when writing.
                destination.Modified = source.Modified;
                destination.MasterGuid = source.MasterGuid;
                // Account Guids go through async setters on the business object rather than plain
                // assignment; a null TafsilGuid is passed as Guid.Empty.
                await destination.SetMoeinGuidAsync(EnSystem.Acc, source.MoeinGuid, tranName, token).ConfigureAwait(false);
                await destination.SetTafsilGuidAsync(EnSystem.Acc, source.TafsilGuid ?? Guid.Empty, tranName, token).ConfigureAwait(false);
                destination.Price = source.Price;
                // A null Description becomes an empty string in both directions.
                destination.Description = source.Description ?? "";
                destination.Type = source.Type;
                destination.TolidFormulaGuid = source.TolidFormulaGuid;
                destination.TolidFormulaIndex = source.TolidFormulaIndex;

                return destination;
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
                WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
        }

        public Task<TolidHazine> MapAsync(string contextGuid, TolidHazineBusiness source, TolidHazine? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination!);
                }

                // An existing entity passed as destination is updated in place, which keeps the
                // object the caller supplied.
                destination ??= new TolidHazine();

                destination.Guid = source.Guid;
                destination.Modified = DateTime.Now;
                destination.MasterGuid = source.MasterGuid;
                destination.MoeinGuid = source.MoeinGuid;
                // TafsilGuid is copied as is, while loading replaces null with Guid.Empty.
                destination.TafsilGuid = source.TafsilGuid;
                destination.Price = source.Price;
                destination.Description = source.Description ?? "";
                destination.Type = source.Type;
                destination.TolidFormulaGuid = source.TolidFormulaGuid;
                destination.TolidFormulaIndex = source.TolidFormulaIndex;

                return Task.FromResult(destination!);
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
                WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
        }

        /// <summary>
        /// List mapping is delegated to MapperUtilities, with this mapper supplying the per-item
        /// conversion.
        /// </summary>
        public Task<List<TolidHazineBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidHazine> source, List<TolidHazineBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<TolidHazine, TolidHazineBusiness>(source, contextGuid, this, destination, tranName);

        public Task<List<TolidHazine>> MapListAsync(string contextGuid, IEnumerable<TolidHazineBusiness> source, List<TolidHazine>? destination = null, string tranName = "", CancellationToken token = default)
        => MapperUtilities.MapListAsync<TolidHazineBusiness, TolidHazine>(source, contextGuid, this, destination, tranName);
    }

    #endregion Class
}
