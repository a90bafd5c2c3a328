/*
 * Stores AbadDet detail rows that belong to a master record, and converts them between the
 * business type and the database entity. One nested mapper instance handles both directions and is
 * exposed through both MapFromDatabase and MapToDatabase. SaveAsync requires a transaction name
 * and gets a database context for it. It then maps each business item into a new entity, stamps
 * the master Guid on it, and adds or updates it by the item's Guid, collecting every outcome into
 * one ReturnedSaveFuncInfo. Dispose clears the mapper, so both mapping properties return null
 * afterwards.
 */
namespace JallaLio.Persistence.Repositories
{
    using JallaLio.Entities;
    using JallaLio.Model;
    using EntityCache.Business.OrderDepot;
    using EntityCache.Core;
    using EntityCache.Core.Repository;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Mapping;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    internal class AbadDetPersistanceRepository : PersistenceMasterRepository<EntityCache.Business.OrderDepot.AbadDetBusiness, JallaLio.Entities.AbadDet>, EntityCache.Core.Repository.IAbadDetRepository, EntityCache.Core.IPersistenceMasterRepository<EntityCache.Business.OrderDepot.AbadDetBusiness>, System.IDisposable
    {
        /// <summary>
        /// Dispose checks this flag so that a second call returns early without calling
        /// base.Dispose again.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Returns the same shared Mapper instance as MapToDatabase, because the nested class
        /// implements both mapping directions.
        /// </summary>
        public override IItemAsyncMapper<JallaLio.Entities.AbadDet, EntityCache.Business.OrderDepot.AbadDetBusiness> MapFromDatabase
        {
            get
            {
                return this.Mapper;
            }
        }

        public override IItemAsyncMapper<EntityCache.Business.OrderDepot.AbadDetBusiness, JallaLio.Entities.AbadDet> MapToDatabase
        {
            get
            {
                return this.Mapper;
            }
        }

        /// <summary>
        /// One mapper instance is created per repository. It holds no state of its own, so it
        /// serves both directions and every call.
        /// </summary>
        private AbadDetPersistanceRepository.mapper Mapper { get; set; } = new AbadDetPersistanceRepository.mapper();

        public AbadDetPersistanceRepository(ContextHolder db)
          : base(db)
        {
        }

        /// <summary>
        /// IsDisposed is set before the base class is released, so a later call returns at the
        /// check even if base.Dispose threw and the error was only logged.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (this.IsDisposed)
                    return;
                this.IsDisposed = true;
                // After this, MapFromDatabase and MapToDatabase both return null, so SaveAsync
                // cannot map items on a disposed repository.
                this.Mapper = (AbadDetPersistanceRepository.mapper)null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and swallowed; the caller never sees them.
                WebErrorLog.Instance.StartLog(ex, "", nameof(Dispose), "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\AbadDetPersistanceRepository.cs", 35);
            }
        }

        /// <summary>
        /// Returns an empty ReturnedSaveFuncInfo for null or empty items; otherwise it adds or
        /// updates one row per item. The loop stops at the first exception, so results from items
        /// already handled stay in ret and later items are skipped.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<EntityCache.Business.OrderDepot.AbadDetBusiness> items, Guid masterGuid, CancellationToken token, string tranName)
        {
            // This check runs outside the try block, so a null or empty transaction name is thrown
            // to the caller rather than recorded in the returned result.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (new JaegerMonitor("SaveAsync", "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\AbadDetPersistanceRepository.cs", 60000))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // Any() enumerates items once and the foreach enumerates them again, so a
                    // lazily built sequence is produced twice.
                    if (items == null || !items.Any<EntityCache.Business.OrderDepot.AbadDetBusiness>())
                        return ret;
                    BaseModelContext dbcontext = await this.dbContext.GetContextAsync(tranName, 60000, nameof(SaveAsync), "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\AbadDetPersistanceRepository.cs", 45).ConfigureAwait(false);
                    foreach (EntityCache.Business.OrderDepot.AbadDetBusiness item in items)
                    {
                        // Each item is mapped into a fresh entity, so no state from an earlier row
                        // can leak into the next one.
                        JallaLio.Entities.AbadDet m = await this.MapToDatabase.MapAsync(this.ContextGuid, item, new JallaLio.Entities.AbadDet(), tranName, token).ConfigureAwait(false);
                        // The masterGuid argument overwrites the MasterGuid the mapper copied from
                        // the item, which binds every saved row to the master being saved.
                        m.MasterGuid = masterGuid;
                        ReturnedSaveFuncInfo retInfo = ret;
                        // The business item's Guid is passed as the key. The mapper has already
                        // copied that same Guid into the entity, so the key and the entity's Guid
                        // match.
                        ReturnedSaveFuncInfo cur = await dbcontext.AddOrUpdateAsync<JallaLio.Entities.AbadDet>(m, (object)item.Guid).ConfigureAwait(false);
                        // Each per-item result is merged into the single ret object that the
                        // method returns.
                        retInfo.AddReturnedValue(cur, ReturnedState.Succes_No_Saving, nameof(SaveAsync), "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\AbadDetPersistanceRepository.cs", 50);
                    }
                }
                catch (Exception ex)
                {
                    // This handler also catches OperationCanceledException, so cancellation is
                    // reported through ret instead of being thrown.
                    WebErrorLog.Instance.StartLog(ex, "", nameof(SaveAsync), "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\AbadDetPersistanceRepository.cs", 55);
                    // The exception is recorded on ret rather than rethrown, so callers must
                    // inspect the returned info to detect failure.
                    ret.AddReturnedValue(ex, "", nameof(SaveAsync), "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\AbadDetPersistanceRepository.cs", 56);
                }
                return ret;
            }
        }



        /// <summary>
        /// Implements both mapping directions by copying the same fields one by one. The work runs
        /// synchronously and the result is wrapped in a completed task.
        /// </summary>
        private class mapper : IItemAsyncMapper<EntityCache.Business.OrderDepot.AbadDetBusiness, JallaLio.Entities.AbadDet>, IItemAsyncMapper<JallaLio.Entities.AbadDet, EntityCache.Business.OrderDepot.AbadDetBusiness>
        {
            /// <summary>
            /// Maps business object to entity. A supplied destination is filled in place and
            /// returned; a null destination gets a new entity.
            /// </summary>
            public Task<JallaLio.Entities.AbadDet> MapAsync(string contextGuid, EntityCache.Business.OrderDepot.AbadDetBusiness source, JallaLio.Entities.AbadDet destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using (new JaegerMonitor(nameof(MapAsync), "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\AbadDetPersistanceRepository.cs", 60000))
                {
                    try
                    {
                        // A null source yields a null result instead of an exception.
                        if (source == null)
                        {
                            destination = (JallaLio.Entities.AbadDet)null;
                            return Task.FromResult<JallaLio.Entities.AbadDet>(destination);
                        }
                        if (destination == null)
                            destination = new JallaLio.Entities.AbadDet();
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
                    catch (OperationCanceledException ex)
                    {
                        // Cancellation is rethrown unchanged and unlogged, so the general handler
                        // below never handles it.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Errors whose message contains either of these texts are turned into a
                        // plain OperationCanceledException, which drops the original exception.
                        // All other errors are logged and rethrown.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(ex, "", nameof(MapAsync), "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\AbadDetPersistanceRepository.cs", 88);
                        throw;
                    }
                    return Task.FromResult<JallaLio.Entities.AbadDet>(destination);
                }
            }

            /// <summary>
            /// Maps entity to business object. A new business object is built with the caller's
            /// contextGuid.
            /// </summary>
            public Task<EntityCache.Business.OrderDepot.AbadDetBusiness> MapAsync(string contextGuid, JallaLio.Entities.AbadDet source, EntityCache.Business.OrderDepot.AbadDetBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                using (new JaegerMonitor(nameof(MapAsync), "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\AbadDetPersistanceRepository.cs", 60000))
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = (EntityCache.Business.OrderDepot.AbadDetBusiness)null;
                            return Task.FromResult<EntityCache.Business.OrderDepot.AbadDetBusiness>(destination);
                        }
                        if (destination == null)
                            destination = new EntityCache.Business.OrderDepot.AbadDetBusiness(contextGuid);
                        // A destination passed in by the caller may carry another context, so
                        // ContextGuid is set here as well to tie the result to the current
                        // context.
                        destination.ContextGuid = contextGuid;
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
                    catch (OperationCanceledException ex)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Uses the same message-based conversion to cancellation as the other
                        // direction.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(ex, "", nameof(MapAsync), "D:\\Projects\\NPACC\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\AbadDetPersistanceRepository.cs", 121);
                        throw;
                    }
                    return Task.FromResult<EntityCache.Business.OrderDepot.AbadDetBusiness>(destination);
                }
            }

            /// <summary>
            /// List mapping is delegated to MapperUtilities, with this mapper passed as the
            /// per-item mapper for the business-to-entity direction.
            /// </summary>
            public Task<List<JallaLio.Entities.AbadDet>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.OrderDepot.AbadDetBusiness> source, List<JallaLio.Entities.AbadDet> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync<EntityCache.Business.OrderDepot.AbadDetBusiness, JallaLio.Entities.AbadDet>((IEnumerable<EntityCache.Business.OrderDepot.AbadDetBusiness>)source, contextGuid, (IItemAsyncMapper<EntityCache.Business.OrderDepot.AbadDetBusiness, JallaLio.Entities.AbadDet>)this, destination, tranName, (short)20);
            }

            /// <summary>
            /// The reverse list mapping is delegated the same way, with this mapper passed for the
            /// entity-to-business direction.
            /// </summary>
            public Task<List<EntityCache.Business.OrderDepot.AbadDetBusiness>> MapListAsync(string contextGuid, IEnumerable<JallaLio.Entities.AbadDet> source, List<EntityCache.Business.OrderDepot.AbadDetBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync<JallaLio.Entities.AbadDet, EntityCache.Business.OrderDepot.AbadDetBusiness>((IEnumerable<JallaLio.Entities.AbadDet>)source, contextGuid, (IItemAsyncMapper<JallaLio.Entities.AbadDet, EntityCache.Business.OrderDepot.AbadDetBusiness>)this, destination, tranName, (short)20);
            }
        }
    }
}
