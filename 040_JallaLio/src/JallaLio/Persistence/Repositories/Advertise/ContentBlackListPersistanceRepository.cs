/*
 * Reads content black list rows from the Adv_ModelContext and converts them to and from
 * ContentBlackListBusiness objects. GetAllAsync gets a context from the holder by transaction
 * name, loads the ContentBlackLists set and passes it through MapFromDatabase. One nested mapper
 * instance handles both directions, copying Guid, Modified and Words. Dispose clears that mapper,
 * so MapFromDatabase and MapToDatabase both return null afterwards.
 */
#region Using Directives

using JallaLio.Model;
using PacketParser.Entities;
using PacketParser.Mapping;

using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;

using Microsoft.EntityFrameworkCore;
using Serilog;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using Accdb = JallaLio.Entities.Advertise;

#endregion

namespace JallaLio.Persistence.Repositories.Advertise;

internal class ContentBlackListPersistanceRepository : PersistenceRepository<ContentBlackListBusiness, Accdb.ContentBlackList>, IContentBlackListRepository
{
    #region Properties

    public override bool HasStatus => true;
    public override bool HasModified => true;

    /// <summary>
    /// Kept in a settable property so that Dispose can release it; both mapper properties read it
    /// on each access.
    /// </summary>
    private mapper Mapper { get; set; } = new();

    #endregion

    internal ContentBlackListPersistanceRepository(ContextHolder db) : base(db) { }


    #region Public Methods
    /// <summary>
    /// Loads the whole ContentBlackLists set into memory with ToList, then maps each row to a
    /// business object stamped with this repository's ContextGuid.
    /// </summary>
    public async Task<List<ContentBlackListBusiness>?> GetAllAsync(string search, CancellationToken token, bool? status, string? tranName)
    {
        // An empty or null tranName gives a context that belongs only to this call; a named one
        // comes from the holder's transaction.
        var dbContext = await this.dbContext.GetContextAsync(tranName);
        var entity = (Adv_ModelContext)dbContext;
        using var monitor = new JaegerMonitor();
        try
        {
            // If the context exposes no ContentBlackLists set, null is passed on to the list
            // mapper instead of a list.
            return await this.MapFromDatabase.MapListAsync(this.ContextGuid, entity.ContentBlackLists?.ToList());
        }
        catch (OperationCanceledException)
        {
            // Cancellation is rethrown without being logged, so only other failures reach the
            // error log before being rethrown.
            throw;
        }
        catch (Exception Err)
        {
            Log.Error(Err, "");
            throw;
        }
        finally
        {
            // A context obtained without a transaction name is disposed here; with a name it is
            // left open, so it can still be used after this call returns.
            if (string.IsNullOrEmpty(tranName))
                await entity.DisposeAsync();
        }
    }
    #endregion

    #region IDisposable

    public bool IsDisposed { get; private set; }

    public override void Dispose()
    {
        try
        {
            // The flag is set before base.Dispose runs, so a second call returns at once even if
            // the first base.Dispose threw.
            if (IsDisposed == true)
                return;

            IsDisposed = true;
            this.Mapper = null;

            base.Dispose();
        }
        catch (Exception Err)
        {
            Log.Error(Err, "");
            throw;
        }
    }

    #endregion


    #region Mappers

    /// <summary>
    /// The same mapper object serves both directions, and after Dispose both properties yield null.
    /// </summary>
    public override IItemAsyncMapper<Accdb.ContentBlackList, ContentBlackListBusiness>? MapFromDatabase => this.Mapper;
    public override IItemAsyncMapper<ContentBlackListBusiness, Accdb.ContentBlackList> MapToDatabase => this.Mapper;

    /// <summary>
    /// No synchronous mapper is offered, so reads must go through the async MapFromDatabase.
    /// </summary>
    public override IItemMapper<Accdb.ContentBlackList, ContentBlackListBusiness>? MapFromDatabaseNoneAsync => null;

    private class mapper : IItemAsyncMapper<ContentBlackListBusiness, Accdb.ContentBlackList>,
                   IItemAsyncMapper<Accdb.ContentBlackList, ContentBlackListBusiness>
    {
        public Task<Accdb.ContentBlackList?> MapAsync(string contextGuid, ContentBlackListBusiness? source, Accdb.ContentBlackList? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields null even when a destination was passed in, so the caller's
                // instance is not returned.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A passed-in entity is updated in place; otherwise a new one is created.
                destination ??= new Accdb.ContentBlackList();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Words = source.Words;


            }
            catch (Exception Err)
            {
                Log.Error(Err, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<ContentBlackListBusiness?> MapAsync(string contextGuid, Accdb.ContentBlackList? source, ContentBlackListBusiness? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new ContentBlackListBusiness(contextGuid);
                // Set even when the destination is reused, so an object built for another context
                // is restamped with this one.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Words = source.Words;

            }
            catch (Exception Err)
            {
                Log.Error(Err, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<Accdb.ContentBlackList>?> MapListAsync(string contextGuid, IEnumerable<ContentBlackListBusiness>? source, List<Accdb.ContentBlackList>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The overload is picked by the element type of source, and both hand this mapper to the
        /// shared list helper; the per-item MapAsync calls complete at once through
        /// Task.FromResult.
        /// </summary>
        public Task<List<ContentBlackListBusiness>?> MapListAsync(string contextGuid, IEnumerable<Accdb.ContentBlackList>? source, List<ContentBlackListBusiness>? destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }



    #endregion
}
