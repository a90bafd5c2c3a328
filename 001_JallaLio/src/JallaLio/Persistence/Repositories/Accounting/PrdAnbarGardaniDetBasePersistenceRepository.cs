/*
 * Base for repositories of PrdAnbarGardaniDet detail rows, each belonging to a master record
 * identified by a Guid. Derived classes supply GetAllAsync, which is given the master business
 * object. This class supplies saving and the two-way mapping between PrdAnbarGardaniDet and
 * PrdAnbarGardaniDetBusiness. SaveAsync maps each business item to a fresh entity, stamps it with
 * the master's Guid and adds or updates it through the context obtained for the transaction name.
 * Each outcome is gathered in one ReturnedSaveFuncInfo. The repository owns the serial repository
 * passed to its constructor and disposes it along with itself.
 */
using System;
using JallaLio.Entities.Accounting;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.Mapping;
using System.Collections.Generic;
using JallaLio.Model;
using EntityCache.Core;
using JallaLio.Entities;
using System.Linq;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Overrides the PersistenceMasterRepository SaveAsync overload that takes a master Guid.
    /// </summary>
    public abstract class PrdAnbarGardaniDetBasePersistenceRepository : PersistenceMasterRepository<PrdAnbarGardaniDetBusiness, PrdAnbarGardaniDet>, IPrdAnbargardaniDetRepository
    {
        #region fields
        /// <summary>
        /// Owned by this repository: Dispose disposes it and clears the field, so derived classes
        /// must not use it after Dispose.
        /// </summary>
        protected PrdSerialPersistanceRepositoryBase _serialRepo;
        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// Shared by both mapping properties and cleared in Dispose, after which they return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper(); 
        #endregion

        #region constructors and destructors
        public PrdAnbarGardaniDetBasePersistenceRepository(ContextHolder db,PrdSerialPersistanceRepositoryBase serialRepo) : base(db)
        {
            _serialRepo = serialRepo;
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                // The serial repository is released before the base class, and the
                // null-conditional call skips it when none was given.
                _serialRepo?.Dispose();
                _serialRepo = null;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Cleanup failures are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Each derived repository decides how detail rows for the given master are loaded.
        /// </summary>
        public abstract Task GetAllAsync(PrdAnbarGardaniBusiness master, CancellationToken token, string tranName);

       /// <summary>
       /// Null or empty items return an empty result without requesting a context. Any exception,
       /// cancellation included, is caught, logged and added to the result instead of thrown, so
       /// callers must inspect the returned info. Items processed before the failing one already
       /// have their outcomes recorded.
       /// </summary>
       public  override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PrdAnbarGardaniDetBusiness> items, Guid masterGuid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (!(items?.Any() ?? false)) return res;
                var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                foreach (var item in items)
                {
                   // A new entity is passed as the destination for each item, so the mapper never
                   // writes into an instance from an earlier iteration.
                   var destination = await MapToDatabase.MapAsync(ContextGuid, item, new PrdAnbarGardaniDet(), tranName, token).ConfigureAwait(false);
                   // masterGuid replaces whatever MasterGuid the item carried. An item mapped with
                   // MasterGuid A is stored under B when B is passed.
                   destination.MasterGuid = masterGuid;
                   // item.Guid is handed to AddOrUpdateAsync alongside the entity, and each call's
                   // returned value is appended to res in item order.
                   res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(destination, item.Guid).ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
               res.AddReturnedValue(ex);
            }
            return res;
        }

        #endregion

        #region properties
        public override IItemAsyncMapper<PrdAnbarGardaniDet, PrdAnbarGardaniDetBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PrdAnbarGardaniDetBusiness, PrdAnbarGardaniDet> MapToDatabase => Mapper;
        #endregion

        #region private classes
        /// <summary>
        /// Copies fields both ways. Toward the entity only stored columns are set. Toward the
        /// business object it also fills display names from the Product and Depot navigation
        /// properties.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdAnbarGardaniDetBusiness, PrdAnbarGardaniDet>,
            IItemAsyncMapper<PrdAnbarGardaniDet, PrdAnbarGardaniDetBusiness>
        {
            /// <summary>
            /// A null source gives a completed task holding null, and a null destination is
            /// replaced by a new PrdAnbarGardaniDet. The display name fields are not copied to the
            /// entity.
            /// </summary>
            public Task<PrdAnbarGardaniDet> MapAsync(string contextGuid, PrdAnbarGardaniDetBusiness source, PrdAnbarGardaniDet destination = null,string tranName="", CancellationToken token = default)
            {
            	using var traceModel = new PacketParser.Entities.JaegerMonitor(nameof(MapAsync));
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new PrdAnbarGardaniDet();
                    }
                    
                    destination.Guid = source.Guid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.PrdGuid = source.PrdGuid;
                    destination.DptGuid = source.DptGuid;
                    destination.QtKasr = source.QtKasr;
                    destination.QtEzafe = source.QtEzafe;
                    destination.UnitPrice = source.UnitPrice;
                    destination.Modified = source.Modified;
                    destination.KasrSum = source.KasrSum;
                    destination.EzafeSum = source.EzafeSum;
                    destination.QtRealAmount = source.QtRealAmount;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Exceptions with either message become a plain OperationCanceledException
                    // without logging; others are logged and rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<PrdAnbarGardaniDetBusiness> MapAsync(string contextGuid, PrdAnbarGardaniDet source, PrdAnbarGardaniDetBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
            	using var traceModel = new PacketParser.Entities.JaegerMonitor(nameof(MapAsync));
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new PrdAnbarGardaniDetBusiness(contextGuid);
                    }

                    // ContextGuid is set even on a supplied destination, so a reused object takes
                    // this context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.PrdGuid = source.PrdGuid;
                    destination.DptGuid = source.DptGuid;
                    destination.QtRealAmount = source.QtRealAmount;
                    destination.QtKasr = source.QtKasr;
                    destination.QtEzafe = source.QtEzafe;
                    destination.UnitPrice = source.UnitPrice;
                    destination.Modified = source.Modified;
                    // Each display name falls back to an empty string when a navigation property
                    // or nested value is null. If Product was not loaded with the row, the names
                    // come out empty rather than the call failing.
                    destination.PrdCode = source.Product?.IdProduct ?? "";
                    destination.PrdName = source.Product?.Name ?? "";
                    destination.PrdVahedName = source.Product?.VahedItem?.Name ?? "";
                    // The group name comes from the first relation whose Ordinal is 1. With
                    // relations ordered 2 then 1, the second relation's group is used; with no
                    // Ordinal 1 relation, the name is empty.
                    destination.PrdGroupName = source.Product?.ProductGroupRelations?.FirstOrDefault(q=>q.Ordinal==1)?.Group?.Name ?? "";
                    destination.PrdDepotName = source.Depot?.Name ?? "";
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

            /// <summary>
            /// List mapping is handed to MapperUtilities with this mapper, contextGuid and
            /// tranName, in both directions.
            /// </summary>
            public Task<List<PrdAnbarGardaniDet>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarGardaniDetBusiness> source, List<PrdAnbarGardaniDet> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<PrdAnbarGardaniDetBusiness, PrdAnbarGardaniDet>(source, contextGuid, this, destination, tranName);
            }

            public Task<List<PrdAnbarGardaniDetBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarGardaniDet> source, List<PrdAnbarGardaniDetBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<PrdAnbarGardaniDet, PrdAnbarGardaniDetBusiness>(source, contextGuid, this, destination, tranName);
            }

            
        }

        #endregion
      

      
    }


}
