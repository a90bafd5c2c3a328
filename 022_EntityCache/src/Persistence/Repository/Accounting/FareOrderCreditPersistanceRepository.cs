/*
 * Converts fare order credit records between their business form and their database entity form,
 * for a repository that works over an SQLite async connection. One nested mapper instance
 * implements both directions, and the two overridden mapper properties hand it to the base class.
 * Going to the entity, the tafsil name, tafsil code and moein name are copied as well. Going back
 * to business, only the guids, status, view order and modified value are copied. Dispose clears
 * the mapper, so both mapper properties return null afterwards.
 */
using Entity = EntityCache.Entities.Accounting.FareOrderCredit;
using EntityBusiness = EntityCache.Business.Accounting.FareOrderCreditBusiness;
using EntityRepo = EntityCache.Core.Repository.Accounting.IFareOrderCredit;
using Repository = EntityCache.Core.IRepository<EntityCache.Business.Accounting.FareOrderCreditBusiness>;
using NoGuidRepository = EntityCache.Core.INoGuidRepository<EntityCache.Business.Accounting.FareOrderCreditBusiness>;
using System;
using SQLite;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System.Threading.Tasks;
using System.Collections.Generic;
using PacketParser.Mapping;

namespace EntityCache.Persistence.Repository.Accounting
{
    internal class FareOrderCreditPersistanceRepository : PersistenceRepository<EntityBusiness, Entity>, EntityRepo
    {
        /// <summary>
        /// Both return true, in line with the Status and Modified values that each mapping
        /// direction copies.
        /// </summary>
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }

        /// <summary>
        /// This one instance serves both mapping directions until Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public FareOrderCreditPersistanceRepository(SQLiteAsyncConnection asyncConnection,WebContextHolder context) : base(asyncConnection, context)
        {
            
        }

        private bool _isDisposed { get; set; }
        public bool IsDisposed
        {
            get { return _isDisposed; }
        }

        public string ContextGuid { get; set; }

        /// <summary>
        /// The flag is set before base.Dispose runs, so a second call returns at once and the base
        /// is disposed only once. Any exception is passed to StartLog and swallowed, not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) { return ; }
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex) { ex.StartLog(); }

        }

        public override IItemAsyncMapper<Entity, EntityBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<EntityBusiness, Entity> MapToDatabase
        {
            get { return Mapper; }
        }

        class mapper : IItemAsyncMapper<EntityBusiness, Entity>, IItemAsyncMapper<Entity, EntityBusiness>
        {
            public async Task<Entity> MapAsync(string contextGuid, EntityBusiness source, Entity destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                {
                try
                {
                    // A null source gives null, whatever destination was passed in. Otherwise a
                    // passed destination is filled in place, and a new entity is made only when
                    // none was given.
                    if (source == null) { destination = null; return destination; }

                    if (destination == null) { destination = new Entity(); }

                    destination.Guid = source.Guid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.Status = source.Status;
                    destination.ViewOrder = source.ViewOrder;

                    destination.TafsilName = source.TafsilName;
                    destination.TafsilCode = source.TafsilCode;
                    
                    destination.MoeinName = source.MoeinName;

                    destination.Modified = source.Modified;
                }
                catch (Exception ex) { ex.StartLog(); }
                // If a copy throws, the exception is logged and the partly filled destination is
                // still returned.
                return destination;
            }

            public async Task<EntityBusiness> MapAsync(string contextGuid, Entity source, EntityBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                {
                    try
                    {
                        if (source == null) { destination = null; return destination; }
                        // ContextGuid is set even on a reused destination, so an existing business
                        // object also takes on the caller's context.
                        if (destination == null) { destination = new EntityBusiness(contextGuid); }

                        destination.ContextGuid = contextGuid;
                
                        // The tafsil name, tafsil code and moein name are not read back in this
                        // direction, so the business object keeps whatever values it already holds
                        // for them.
                        destination.Guid = source.Guid;
                        destination.TafsilGuid = source.TafsilGuid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.Status = source.Status;
                        destination.ViewOrder = source.ViewOrder;
                        destination.Modified = source.Modified;

                    }
                    catch (Exception ex) { ex.StartLog(); }
                    return destination;
                }

                /// <summary>
                /// Both list overloads pass this mapper and the optional destination list to
                /// MapperUtilities.MapListAsync and return the list it produces.
                /// </summary>
                public async Task<List<Entity>> MapListAsync(string contextGuid, IEnumerable<EntityBusiness> source, List<Entity> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                {
                    return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
                }

                public async Task<List<EntityBusiness>> MapListAsync(string contextGuid, IEnumerable<Entity> source, List<EntityBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                {
                    return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
                }
        }
    }
}
