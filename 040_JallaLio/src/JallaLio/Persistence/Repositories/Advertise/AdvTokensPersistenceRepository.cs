/*
 * Reads and maps advertising tokens keyed by a SIM card number and an advertise type. Each query
 * method gets a model context from the shared holder using the transaction name. It then runs a
 * LINQ query and turns the rows into business objects through the nested mapper. It disposes the
 * context only when no transaction name was given, so callers inside a named transaction keep
 * their context open. GetBySimCardAsync builds on the number-and-type overload of GetAllAsync to
 * choose between returning the single row and returning the newest of several.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Advertise
{
    /// <summary>
    /// Gives the base repository the entity mapper and the Status and Modified flags, and adds
    /// lookups by SIM card number and by type.
    /// </summary>
    internal class AdvTokensPersistenceRepository : PersistenceRepository<AdvTokensBusiness, AdvTokens>, IAdvTokensRepository
    {
        /// <summary>
        /// One instance serves both mapping directions; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        internal AdvTokensPersistenceRepository(ContextHolder db)
            : base(db)
        {
        }

        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// Returns the token for a number and type, or null when none matches. With one match that
        /// row is returned; with several, the row with the latest Modified wins, so rows modified
        /// at t1 &lt; t2 &lt; t3 yield the t3 row.
        /// </summary>
        public async Task<AdvTokensBusiness?> GetBySimCardAsync(long simCardNumber, AdvertiseType type, string? tranName)
        {
            using JaegerMonitor m = new("GetBySimCardAsync");
            // With a transaction name the transaction's context is reused; without one, this call
            // owns the context and disposes it in finally.
            var c = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                AdvTokens? token = null;
                // Status is not stored (the table has no such column), so every token counts as
                // active and the queries below filter by number and type alone.
                var list = await GetAllAsync(simCardNumber, type, true, tranName);
                // The count chooses the query shape; a count of zero leaves token null, and the
                // mapper below then returns null.
                if (list.Count() == 1)
                {
                    token = c.AdvTokens.FirstOrDefault(q => q.Number == simCardNumber && q.Type == type);
                }
                else if (list.Count() > 1)
                {
                    // First rather than FirstOrDefault, because this branch is reached only when
                    // the count was above one.
                    token = c.AdvTokens.OrderByDescending(q => q.Modified).First(q => q.Number == simCardNumber && q.Type == type);
                }

                return await MapFromDatabase.MapAsync(ContextGuid, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Disposes only a context this call obtained for itself. The nested GetAllAsync
                // call follows the same rule, so a named transaction's context stays open for its
                // owner.
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync("GetBySimCardAsync");
                }
            }
        }

        /// <summary>
        /// Lists tokens of every type for one SIM card number. A null status skips the status
        /// filter; otherwise only rows whose Status equals it are kept. The query runs at ToList,
        /// and the rows are then mapped through MapListAsync.
        /// </summary>
        public async Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(long simcardNumber, bool? status, string? tranName)
        {
            var c = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            using JaegerMonitor m = new("GetAllAsync");
            try
            {
                var q =
                    c.AdvTokens.Where(q => q.Number == simcardNumber);
                if (status != null)
                    q = q?.Where(q => q.Status == status);

                return await MapFromDatabase.MapListAsync(ContextGuid, q?.ToList());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync("GetAllAsync");
                }
            }
        }
        /// <summary>
        /// Same as the overload above but also limited to one advertise type; GetBySimCardAsync
        /// calls it with status true.
        /// </summary>
        public async Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(long simcardNumber,AdvertiseType type, bool? status, string? tranName)
        {
            var c = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            using JaegerMonitor m = new("GetAllAsync");
            try
            {
                var q =
                    c.AdvTokens.Where(q => q.Number == simcardNumber && q.Type==type);
                if (status != null)
                    q = q?.Where(q => q.Status == status);

                return await MapFromDatabase.MapListAsync(ContextGuid, q?.ToList());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync("GetAllAsync");
                }
            }
        }

        /// <summary>
        /// Lists tokens of one type across all SIM card numbers, with the same optional status
        /// filter.
        /// </summary>
        public async Task<IEnumerable<AdvTokensBusiness>> GetAllAsync(AdvertiseType type, bool? status, string? tranName)
        {
            using JaegerMonitor m = new("GetAllAsync");
            var c = (Adv_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                var q =
                    c.AdvTokens.Where(q => q.Type == type);
                if (status != null)
                    q = q?.Where(q => q.Status == status);

                return await MapFromDatabase.MapListAsync(ContextGuid, q?.ToList());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync("GetAllAsync");
                }
            }
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// A second call returns at once because of IsDisposed. Mapper is cleared before
        /// base.Dispose, so MapFromDatabase and MapToDatabase return null from then on.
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
                Log.Error(ex, "");
                throw;
            }
        }

        public override IItemAsyncMapper<AdvTokens, AdvTokensBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<AdvTokensBusiness, AdvTokens> MapToDatabase => Mapper;

        /// <summary>
        /// Copies fields between the stored entity and the business object, in both directions.
        /// </summary>
        private class mapper : IItemAsyncMapper<AdvTokensBusiness, AdvTokens>, IItemAsyncMapper<AdvTokens, AdvTokensBusiness>
        {
            /// <summary>
            /// Entity direction: a null source gives null. Otherwise the supplied entity is updated
            /// in place, or a new one is created. Guid, Modified, Number, Type and Token are
            /// copied; Status is not assigned.
            /// </summary>
            public Task<AdvTokens?> MapAsync(string contextGuid, AdvTokensBusiness? source, AdvTokens? destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Number = source.Number;
                    destination.Type = source.Type;
                    destination.Token = source.Token;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business direction: a new object is built with the context guid. ContextGuid is also
            /// set on a supplied destination, so the result always carries the caller's context.
            /// </summary>
            public Task<AdvTokensBusiness?> MapAsync(string contextGuid, AdvTokens? source, AdvTokensBusiness? destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Number = source.Number;
                    destination.Type = source.Type;
                    destination.Token = source.Token;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Delegates to the shared MapListAsync extension, passing this mapper; the
            /// cancellation token received here is not forwarded.
            /// </summary>
            public Task<List<AdvTokens>> MapListAsync(string contextGuid, IEnumerable<AdvTokensBusiness>? source, List<AdvTokens>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }

            public Task<List<AdvTokensBusiness>> MapListAsync(string contextGuid, IEnumerable<AdvTokens>? source, List<AdvTokensBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
