/*
 * Stores and loads list header records through an EF Core context taken from a shared context
 * holder, and keeps each list's detail rows in step through a second repository built on the same
 * holder. Saving maps the business object to an entity, passes it to the context's
 * AddOrUpdateAsync keyed by its Guid, then deletes and rewrites all of that list's detail rows.
 * Removing marks the header for removal and asks the detail repository to remove its rows. Reads
 * map entities back to business objects and attach each list's details with a separate query.
 * Errors whose message matches a cancel or closed-connection text become
 * OperationCanceledException; other errors are logged, then returned as a failed result by writes
 * or rethrown by reads.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Customer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;


namespace JallaLio.Persistence.Repositories.Accounting;
internal class TafsilSelectedListPersistenceRepository : PersistenceRepository<TafsilSelectedBusiness, TafsilSelected>, ITafsilSelectedListRepository
{
    #region Properties

    /// <summary>
    /// Guards Dispose so that a second call returns at once without disposing the detail repository
    /// or the holder again.
    /// </summary>
    private bool _isDisposed;

    /// <summary>
    /// Built on the same ContextHolder as this repository, so detail work under a given tranName
    /// uses the same context as the header work.
    /// </summary>
    private TafsilSelectedDetListPersistenceRepository _Customer_DetailsRepo;

    /// <summary>
    /// Each access creates a new mapper; the nested mapper has no fields, so a fresh instance
    /// behaves the same as a shared one.
    /// </summary>
    public override IItemAsyncMapper<TafsilSelected, TafsilSelectedBusiness> MapFromDatabase => new mapper();

    public override IItemAsyncMapper<TafsilSelectedBusiness, TafsilSelected> MapToDatabase => new mapper();

    public override bool HasStatus => true;

    public override bool HasModified => false;

    #endregion

    #region Constructor

    public TafsilSelectedListPersistenceRepository(ContextHolder db) : base(db)
    {
        try
        {
            // The holder is used for every context lookup below and is disposed in Dispose.
            dbContext = db;
            // Creating the detail repository here ties its lifetime to this one; Dispose releases
            // it before the holder.
            _Customer_DetailsRepo = new TafsilSelectedDetListPersistenceRepository(db);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception exc)
        {
            // Some cancellations surface as general exceptions carrying one of these messages;
            // rethrowing them as OperationCanceledException lets callers handle a single
            // cancellation type. The match is case-sensitive, so any other wording goes to the
            // logging path.
            if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }
            // Every other error is logged and then rethrown unchanged, so construction fails
            // rather than leaving a half-built repository.
            WebErrorLog.Instance.StartLog(exc);
            throw;
        }
    }
    #endregion

    #region Main
    public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, CancellationToken token, string tranName)
    {
        // A transaction name is required, so the removal always runs inside the caller's
        // transaction context. Unlike the read methods, this method never disposes the context.
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException(nameof(tranName));
        }
        using JaegerMonitor t = new("RemoveAsync");
        try
        {
            ReturnedSaveFuncInfo x = new();
            Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                TafsilSelected m = await c.ListCustomers.FirstOrDefaultAsync(w => w.Guid == item, cancellationToken: token).ConfigureAwait(false);
                // A Guid that matches no record is not an error: the result comes back empty and
                // no detail rows are touched.
                if (m == null)
                {
                    return x;
                }
                // Remove only marks the entity as deleted in the context; the returned entry is
                // discarded.
                _ = c.ListCustomers.Remove(m);

                // Detail rows are removed by the header Guid, and their result is merged into x so
                // that a detail failure shows up in the caller's result.
                x.AddReturnedValue(await _Customer_DetailsRepo.RemoveAsync(item, token, tranName).ConfigureAwait(false));
                // On a detail error the method returns at once, but the header stays marked for
                // removal in the context.
                if (x.HasError)
                {
                    return x;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(exc);
                // Unexpected errors are logged and returned as a failed result instead of thrown,
                // so callers must check HasError.
                return new ReturnedSaveFuncInfo(exc);
            }
            return x;
        }
        finally
        {
        }
    }

    public override Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    public override Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }

    public override async Task<TafsilSelectedBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
    {
        using JaegerMonitor t = new("GetAsync");
        // Here tranName may be empty; in that case the context belongs to this call and is
        // released in the finally block.
        Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
        try
        {
            try
            {
                TafsilSelected m = await c.ListCustomers.FirstOrDefaultAsync(x => x.Guid == guid, cancellationToken: token).ConfigureAwait(false);
                if (m == null)
                {
                    return null;
                }
                // The mapper sets ChangeStatus to None, so the loaded object starts out unchanged.
                TafsilSelectedBusiness ret = await MapFromDatabase.MapAsync(ContextGuid, m, tranName: tranName, token: token).ConfigureAwait(false);
                if (ret != null)
                {
                    // Details come from a second query keyed on the mapped Guid and are only
                    // loaded when mapping produced an object.
                    List<TafsilSelectedDetListBusiness> _Customer_Details = await _Customer_DetailsRepo.GetAllAsync(ret.Guid, token, tranName).ConfigureAwait(false);
                    await ret.AddRangeToDetListAsync(_Customer_Details).ConfigureAwait(false);
                }
                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(exc);
                throw;
            }
        }
        finally
        {
            // With no transaction name the context is disposed even when the read fails; with a
            // name it is left open for the rest of the transaction.
            if (string.IsNullOrEmpty(tranName))
            {
                await c.DisposeAsync("GetAsync").ConfigureAwait(false);
            }
        }
    }

    public override async Task<ReturnedSaveFuncInfo> SaveAsync(TafsilSelectedBusiness item, CancellationToken token, string tranName)
    {
        // Saving is only allowed inside a named transaction, so the header upsert and the detail
        // rewrite share one context.
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException(nameof(tranName));
        }
        using JaegerMonitor t = new("SaveAsync");
        try
        {
            ReturnedSaveFuncInfo ret = new();
            try
            {
                // A new Guid is assigned before mapping, so the header and its detail rows get the
                // same key. The caller's object is changed in place and keeps the new Guid.
                if (item.Guid == Guid.Empty)
                {
                    item.Guid = Guid.NewGuid();
                }
                // A null description is stored as an empty string, for example null becomes ""
                // while "x" is kept as it is.
                if (string.IsNullOrEmpty(item.Description))
                {
                    item.Description = "";
                }
                TafsilSelected res = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
                Acc_ModelContext c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                // The key array holds only the Guid, so AddOrUpdateAsync looks the record up by
                // that single value.
                ret.AddReturnedValue(await c.AddOrUpdateAsync(res, new object[] { res.Guid }).ConfigureAwait(false));

                // Details are replaced as a whole: every stored row for this Guid is removed, then
                // the current DetList is saved. For example, 3 stored rows and 2 in DetList end
                // with the 2. No HasError check sits between these three steps, so all of them run
                // and their results are merged.
                ret.AddReturnedValue(await _Customer_DetailsRepo.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false));
                ret.AddReturnedValue(await _Customer_DetailsRepo.SaveAsync(item.DetList.ToList(), item.Guid, token, tranName).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(exc);
                return new ReturnedSaveFuncInfo(exc);
            }
            return ret;
        }
        finally
        {
        }
    }

    /// <summary>
    /// Items are saved one at a time in the order given. The loop stops at the first result
    /// carrying an error, and items already saved stay in the transaction context. An empty
    /// sequence returns an empty result.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TafsilSelectedBusiness> items, CancellationToken token, string tranName)
    {
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException(nameof(tranName));
        }
        using JaegerMonitor t = new("SaveRangeAsync");
        try
        {
            ReturnedSaveFuncInfo ret = new();
            try
            {
                foreach (TafsilSelectedBusiness item in items)
                {
                    ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                    if (ret.HasError)
                    {
                        return ret;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(exc);
                return new ReturnedSaveFuncInfo(exc);
            }
            return ret;
        }
        finally
        {
        }
    }

    /// <summary>
    /// Releases the detail repository and then the holder, nulling both fields. Any error is logged
    /// and not rethrown, so Dispose never throws.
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


            _Customer_DetailsRepo?.Dispose();
            _Customer_DetailsRepo = null;

            dbContext?.Dispose();
            dbContext = null;
        }
        catch (Exception exc)
        {
            WebErrorLog.Instance.StartLog(exc);
        }
    }

    /// <summary>
    /// The lists whose title and description hold the given texts; an empty text leaves that side unfiltered.
    /// </summary>
    public async Task<List<TafsilSelectedBusiness>> GetAllAsync(string title, string description, CancellationToken token, string tranName) =>
        (await GetAllAsync((TafsilSelectedFilter)null, token, tranName).ConfigureAwait(false))?
            .Where(q => (string.IsNullOrEmpty(title) || (q.Title?.Contains(title) ?? false))
                        && (string.IsNullOrEmpty(description) || (q.Description?.Contains(description) ?? false)))
            .ToList();

    public async Task<IEnumerable<TafsilSelectedBusiness>> GetAllAsync(TafsilSelectedFilter filter, CancellationToken token, string tranName)
    {
        using JaegerMonitor t = new("GetAllAsync");
        // As in GetAsync, the context is owned by this call only when tranName is empty.
        Acc_ModelContext dbContext_ = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
        try
        {
            try
            {
                // The query starts from all lists; a null filter leaves it that way.
                IQueryable<TafsilSelected> listAccDoc = dbContext_.ListCustomers;
                if (filter is not null)
                {
                    // A null or empty TafsilGuid leaves the query unfiltered. Otherwise the query
                    // keeps only lists with a detail row whose HGuid equals it. For example, with
                    // TafsilGuid G, a list whose details carry G and H is kept, while one carrying
                    // only H is dropped.
                    if ((filter?.TafsilGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        listAccDoc = listAccDoc?.Where(q => q.TafsilSelectedDetails.Select(d => d.HGuid).Contains(filter.TafsilGuid.Value));
                    }
                }
                // The filtered query is handed to the mapper's list mapping, so it runs there
                // rather than here.
                List<TafsilSelectedBusiness> retList = await MapFromDatabase.MapListAsync(ContextGuid, listAccDoc, tranName: tranName, token: token).ConfigureAwait(false);
                if (retList?.Any() == true)
                {
                    // Details are loaded with one query per list, so a result of n lists costs n
                    // further queries.
                    foreach (TafsilSelectedBusiness? item in retList)
                    {
                        if (item == null)
                        {
                            continue;
                        }
                        List<TafsilSelectedDetListBusiness> Customer_Details = await _Customer_DetailsRepo.GetAllAsync(item.Guid, token, tranName).ConfigureAwait(false);
                        // A list with no detail rows is left with its DetList untouched.
                        if (Customer_Details != null && Customer_Details.Any())
                        {
                            await item.AddRangeToDetListAsync(Customer_Details).ConfigureAwait(false);
                        }
                    }
                }
                // This can be null when mapping returns null, and the title and description
                // overload above passes that null on.
                return retList;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(exc);
                throw;
            }
        }
        finally
        {
            // The same disposal rule as in GetAsync applies, and it runs after all the detail
            // queries have finished.
            if (string.IsNullOrEmpty(tranName))
            {
                await dbContext_.DisposeAsync("GetAllAsync").ConfigureAwait(false);
            }
        }
    }

    #endregion

    /// <summary>
    /// Converts in both directions with one class by implementing the mapper interface twice; only
    /// scalar fields are copied, and details are left to the detail repository.
    /// </summary>
    private class mapper :
        IItemAsyncMapper<TafsilSelectedBusiness, TafsilSelected>,
        IItemAsyncMapper<TafsilSelected, TafsilSelectedBusiness>
    {
        /// <summary>
        /// A null source maps to null. Otherwise the given destination is reused or a new entity is
        /// made, and the seven header fields are copied onto it; DetList is not copied.
        /// </summary>
        public Task<TafsilSelected> MapAsync(string contextGuid, TafsilSelectedBusiness source, TafsilSelected destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new TafsilSelected();
                }
                destination.Guid = source.Guid;
                destination.Code = source.Code;
                destination.Title = source.Title;
                destination.Type = source.Type;
                destination.UGuid = source.UGuid;
                destination.Description = source.Description;
                destination.Modified = source.Modified;
                return Task.FromResult(destination);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(exc);
                throw;
            }
        }

        /// <summary>
        /// Besides the header fields, this direction stamps ContextGuid on the result and sets
        /// ChangeStatus to None, so a loaded object starts unchanged even when an existing
        /// destination is reused.
        /// </summary>
        public Task<TafsilSelectedBusiness> MapAsync(string contextGuid, TafsilSelected source, TafsilSelectedBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new TafsilSelectedBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Code = source.Code;
                destination.Title = source.Title;
                destination.Type = source.Type;
                destination.UGuid = source.UGuid;
                destination.Description = source.Description;
                destination.Modified = source.Modified;
                destination.ChangeStatus = EntityChangeSt.None;
                return Task.FromResult(destination);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(exc);
                throw;
            }
        }

        /// <summary>
        /// Both list overloads pass themselves to MapperUtilities.MapListAsync, which applies the
        /// single-item MapAsync above; the token is not passed on.
        /// </summary>
        public Task<List<TafsilSelected>> MapListAsync(string contextGuid, IEnumerable<TafsilSelectedBusiness> source, List<TafsilSelected> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,20);
        }

        public Task<List<TafsilSelectedBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilSelected> source, List<TafsilSelectedBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,20);
        }
    }
}
