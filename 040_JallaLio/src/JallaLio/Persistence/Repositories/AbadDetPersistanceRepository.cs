/*
 * Saves detail rows of type AbadDet that belong to a master record, converting business objects to
 * database entities and back through a nested two-way mapper. SaveAsync needs a transaction name
 * and fetches the context for that transaction. It then maps each item, stamps it with the
 * master's Guid and adds or updates it by the item's Guid, collecting each result. Dispose clears
 * the mapper once, guarded by IsDisposed, before disposing the base.
 */
using JallaLio.Entities;
using EntityCache.Business.OrderDepot;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories
{
    class AbadDetPersistanceRepository : PersistenceMasterRepository<AbadDetBusiness, AbadDet>, IAbadDetRepository
    {
        /// <summary>
        /// Set before the base is disposed, so a second Dispose call returns early even if the
        /// first one failed partway.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override IItemAsyncMapper<AbadDet, AbadDetBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<AbadDetBusiness, AbadDet> MapToDatabase => Mapper;
        /// <summary>
        /// One instance serves both directions, since it implements both mapper interfaces.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #region Construct Dispose
        public AbadDetPersistanceRepository(ContextHolder db) : base(db)
        {
        }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // After this, MapToDatabase and MapFromDatabase yield null, so SaveAsync cannot
                // map anything once the repository is disposed.
                Mapper = null!;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Failures during disposal are logged and swallowed, so Dispose never throws to
                // its caller.
                Log.Error(ex, "");
            }
        }
        #endregion
        #region Commands
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<AbadDetBusiness>? items, Guid masterGuid, short trycount, CancellationToken token, string tranName)
        {
            // Checked before the try block, so this exception reaches the caller instead of being
            // folded into the returned result.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty sequence returns an empty result without fetching a context.
                if (!(items?.Any() ?? false))
                    return ret;
                var dbcontext = await dbContext.GetContextAsync(tranName);
                foreach (var item in items)
                {
                    // The mapper copies MasterGuid from the business item, but the next line
                    // overwrites it, so the masterGuid argument always wins.
                    var m = await MapToDatabase.MapAsync(ContextGuid, item, new AbadDet(), tranName, token);
                    m.MasterGuid = masterGuid;
                    // The item's Guid selects the row to add or update, and it matches the
                    // entity's Guid because the mapper copies it.
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(m, item.Guid));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The first failure ends the loop; results added for earlier items stay in ret
                // alongside the exception.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        class mapper : IItemAsyncMapper<AbadDetBusiness, AbadDet>, 
                       IItemAsyncMapper<AbadDet, AbadDetBusiness>
        {
            public Task<AbadDet?> MapAsync(string contextGuid, AbadDetBusiness? source, AbadDet? destination = default, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    // A null source maps to null even when a destination object was supplied.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new AbadDet();
					destination.X = source.X;
					destination.Y = source.Y;
					destination.Z = source.Z;
					destination.Count = source.Count;
					destination.ShapeType = source.ShapeType;
					destination.ShapeInformation = source.ShapeInformation;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.MasterGuid = source.MasterGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // Unlike SaveAsync, mapping errors are rethrown after logging, so a caller
                    // such as SaveAsync records them in its own result.
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<AbadDetBusiness?> MapAsync(string contextGuid, AbadDet? source, AbadDetBusiness? destination = default, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new AbadDetBusiness(contextGuid);
                    // Also set when an existing destination is reused, so it always carries the
                    // current context rather than an older one.
                    destination.ContextGuid = contextGuid;
					destination.X = source.X;
					destination.Y = source.Y;
					destination.Z = source.Z;
					destination.Count = source.Count;
					destination.ShapeType = source.ShapeType;
					destination.ShapeInformation = source.ShapeInformation;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.MasterGuid = source.MasterGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// The cast picks which mapping direction the list extension applies to each element.
            /// </summary>
            public Task<List<AbadDet>?> MapListAsync(string contextGuid, IEnumerable<AbadDetBusiness>? source, List<AbadDet>? destination = default, string tranName = "", CancellationToken token = default) =>
                source.MapListAsync(contextGuid, (IItemAsyncMapper<AbadDetBusiness, AbadDet>)this, destination, tranName);
            public Task<List<AbadDetBusiness>?> MapListAsync(string contextGuid, IEnumerable<AbadDet>? source, List<AbadDetBusiness>? destination = default, string tranName = "", CancellationToken token = default) =>
                source.MapListAsync(contextGuid, (IItemAsyncMapper<AbadDet, AbadDetBusiness>)this, destination, tranName);
        }
        #endregion
    }
}
