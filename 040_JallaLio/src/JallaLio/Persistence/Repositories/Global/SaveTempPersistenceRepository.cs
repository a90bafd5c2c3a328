/*
 * Stores SaveTemp rows and adds two operations beyond the base repository: a filtered listing that
 * projects rows into view models and then resets the Status of the table, and a range removal that
 * flags matching rows instead of deleting them. A private mapper copies the same fields both ways
 * between SaveTempBusiness and SaveTemp. Each method takes its context from the shared holder by
 * transaction name and disposes it only when no name is given. Listing rethrows errors after
 * logging them, while removal returns them inside its result.
 */
using JallaLio.Entities.Global;
using JallaLio.Model;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using Microsoft.EntityFrameworkCore;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Global
{
    internal class SaveTempPersistenceRepository : PersistenceRepository<SaveTempBusiness, SaveTemp>, ISaveTempRepository
    {
        private bool _isDisposed;
        /// <summary>
        /// One mapper instance serves both directions; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public SaveTempPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        /// <summary>
        /// Only asynchronous mappers exist; reading the synchronous one throws
        /// NotSupportedException.
        /// </summary>
        public override IItemMapper<SaveTemp, SaveTempBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();
        public override IItemAsyncMapper<SaveTemp, SaveTempBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<SaveTempBusiness, SaveTemp> MapToDatabase => Mapper;

        /// <summary>
        /// Unlike the push-notification repository, this entity reports both status and
        /// modification tracking to its base class.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// A second call returns immediately; errors during disposal are logged and not rethrown.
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
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Returns null, not an empty sequence, whenever the table, the filtered set or the
        /// projection is empty, so callers must check for null. Each filter part narrows the query
        /// only when set, and every bound is inclusive: Id2From 5 with Id2To 9 keeps Id2 values 5
        /// through 9.
        /// </summary>
        public async Task<IEnumerable<SaveTempViewModel>> GetAllAsync(SaveTempFilter filter, CancellationToken token, string tranName)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                IQueryable<SaveTemp> all = context.SaveTemp;
                // This check issues a query just to return null early for an empty table.
                if (all == null || !all.Any())
                    return null;
                if (filter != null)
                {

                    if (filter.DateFrom.HasValue)
                    {
                        all = all?.Where(q => q.DateM >= filter.DateFrom);

                    }

                    if (filter.DateTo.HasValue)
                    {
                        all = all?.Where(q => q.DateM <= filter.DateTo);

                    }

                    // An Id2 bound of zero or less counts as unset, so it adds no condition.
                    if (filter.Id2From > 0)
                    {
                        all = all?.Where(q => q.Id2 >= filter.Id2From);

                    }

                    if (filter.Id2To > 0)
                    {
                        all = all?.Where(q => q.Id2 <= filter.Id2To);

                    }

                    // Status is matched exactly, so a false filter returns only rows that are
                    // already cleared.
                    if (filter.Status.HasValue)
                    {
                        all = all?.Where(q => q.Status == filter.Status);

                    }

                }

                if (all == null || !all.Any())
                    return null;
                // The projection runs in the database and leaves out SerialedData and Modified, so
                // listing does not load the serialised payloads.
                var list = all?.Select(q => new SaveTempViewModel
                {
                    AsGuid = q.AsGuid,
                    AsType = q.AsType,
                    DateM = q.DateM,
                    Description = q.Description,
                    Guid = q.Guid,
                    Id2 = q.Id2,
                    Status = q.Status
                });

                var act = list?.Any();
                if (!act.HasValue || !act.Value)
                    return null;
                // The statement that follows runs as raw SQL directly on the database, outside
                // change tracking, so it needs no SaveChanges call.
                var result = await list?.ToListAsync(token);
                // Every row's Status is cleared once the list is read, so the rows returned keep
                // the status they had.
                await context.Database.ExecuteSqlRawAsync("Update Global_SaveTemp Set Status = {0}", new List<object>() { false }, cancellationToken: token);
                return result;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
            finally
            {
                // Disposed only without a transaction name; otherwise the context stays with the
                // caller's transaction.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }

        }
        /// <summary>
        /// Returns an empty result when nothing matches; errors are logged and returned in the
        /// result rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // Matching rows are only marked with Status false; no rows are deleted. Without a
                // transaction name the changes are saved here; otherwise they take effect only
                // when the context is saved later.
                var all = context.SaveTemp.Where(q => q.AsGuid == asGuid && q.AsType == asType);
                if (all == null || !all.Any())
                    return res;
                // Enumerating the query loads the matching rows into the context; each is set to
                // false and marked for update.
                foreach (var data in all)
                {
                    data.Status = false;
                    context.Update(data);
                }
                if (string.IsNullOrEmpty(tranName))
                    await context.SaveChangesAsync(token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
            return res;
        }
        /// <summary>
        /// Copies Guid, Modified, Description, Status, AsGuid, AsType, Id2, SerialedData and DateM
        /// in both directions, so a field added to the entity must be added to both MapAsync
        /// methods.
        /// </summary>
        private class mapper : IItemAsyncMapper<SaveTemp, SaveTempBusiness>, IItemAsyncMapper<SaveTempBusiness, SaveTemp>
        {
            public Task<SaveTemp> MapAsync(string contextGuid, SaveTempBusiness source, SaveTemp destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // Unlike the push-notification mapper, a null source returns null even when a
                    // destination was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A passed destination is updated in place; otherwise a new entity is created.
                    destination ??= new SaveTemp();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Id2 = source.Id2;
                    destination.Description = source.Description;
                    destination.SerialedData = source.SerialedData;
                    destination.DateM = source.DateM;
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<SaveTempBusiness> MapAsync(string contextGuid, SaveTemp source, SaveTempBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // New business objects are bound to the supplied contextGuid.
                    destination ??= new SaveTempBusiness(contextGuid);
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Id2 = source.Id2;
                    destination.Description = source.Description;
                    destination.SerialedData = source.SerialedData;
                    destination.DateM = source.DateM;
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// List mapping delegates to MapperUtilities, handing it this mapper for the individual
            /// items.
            /// </summary>
            public Task<List<SaveTemp>> MapListAsync(string contextGuid, IEnumerable<SaveTempBusiness> source, List<SaveTemp> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<SaveTempBusiness>> MapListAsync(string contextGuid, IEnumerable<SaveTemp> source, List<SaveTempBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
