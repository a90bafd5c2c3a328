/*
 * Converts HesabGroup records between business objects and database entities, for a repository
 * built on an SQLite async connection. A single nested mapper handles both directions and copies
 * the same fields each way: guid, modified value, name, code, type guid, status, count and sum.
 * The overridden mapper properties expose that instance to the base class. Dispose clears it, so
 * they return null after disposal. The constructor also keeps the connection in a field of its
 * own, beside the copy passed to the base.
 */
using Entity = EntityCache.Entities.Accounting.HesabGroup;
using EntityBusiness = EntityCache.Business.Accounting.HesabGroupBusiness;
using EntityRepo = EntityCache.Core.Repository.Accounting.IHesabGroupRepository;
using Repository = EntityCache.Core.IRepository<EntityCache.Business.Accounting.HesabGroupBusiness>;
using NoGuidRepository = EntityCache.Core.INoGuidRepository<EntityCache.Business.Accounting.HesabGroupBusiness>;
using System;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities;
using PacketParser.Mapping;
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;

namespace EntityCache.Persistence.Repository.Accounting
{
    internal partial class HesabGroupPersistenceRepository : PersistenceRepository<EntityBusiness, Entity>, EntityRepo
    {
        /// <summary>
        /// Holds the same connection object that the constructor passes to the base class.
        /// </summary>
        SQLiteAsyncConnection connectionAync;
        /// <summary>
        /// Both return true, in line with the Status and Modified values that the mapper copies
        /// each way.
        /// </summary>
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }

        /// <summary>
        /// One instance implements both mapping interfaces and is shared by the two mapper
        /// properties.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public HesabGroupPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed) { throw new ObjectDisposedException(GetType().Name); }
            connectionAync = asyncConnection;
        }

        public string ContextGuid { get; set; }

        private bool _isDisposed { get; set; }
        public bool IsDisposed
        {
            get { return _isDisposed; }
        }


        /// <summary>
        /// The disposed flag is set before base.Dispose, so repeat calls return early and the base
        /// is disposed once. Exceptions go to StartLog and are not rethrown.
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
                    // A null source yields null even if a destination was supplied. A supplied
                    // destination is overwritten field by field, and a new entity is created only
                    // when none is given.
                    if (source == null) { destination = null; return destination; }
                    if (destination == null) { destination = new Entity(); }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Code = source.Code;
                    destination.TypeGuid = source.TypeGuid;
                    
                    destination.Status = source.Status;

                    // Count and Sum are copied unchanged, so the entity stores whatever totals the
                    // business object holds.
                    destination.Count= source.Count;
                    destination.Sum= source.Sum;
                }
                catch (Exception ex) { ex.StartLog(); }
                // On an exception the log entry is written and the partly copied destination is
                // returned, not null.
                return destination;
            }

            public async Task<EntityBusiness> MapAsync(string contextGuid, Entity source, EntityBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
                {
                    try
                    {
                        if (source == null) { destination = null; return destination; }
                        if (destination == null) { destination = new EntityBusiness(contextGuid); }
                        // ContextGuid is assigned even when an existing business object is reused,
                        // so it always reflects the caller's context.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Name = source.Name;
                        destination.Code = source.Code;
                        destination.TypeGuid = source.TypeGuid;
                        destination.Status = source.Status;
                        destination.Count = source.Count;
                        destination.Sum = source.Sum;

                    }
                    catch (Exception ex) { ex.StartLog(); }
                    return destination;
                }
                /// <summary>
                /// Each list overload passes this mapper, the context guid and the optional
                /// destination list to MapperUtilities.MapListAsync and returns its result.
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
