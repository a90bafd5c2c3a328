/*
 * Maps account types (HesabTypes) between the database entity and HesabTypeBusiness for the
 * generic base repository. This class adds no queries of its own. Only Guid, Name and Code are
 * copied in either direction, which fits HasStatus and HasModified both being false. The
 * constructor creates the mapper and Dispose clears it, after which both async mapper properties
 * return null. Synchronous read mapping is never offered.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Base;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Public;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Base.Model;
using EntityCache.Business.Public;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters.Public;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class HesabTypePersistenceRepository : PersistenceRepository<HesabTypeBusiness, HesabTypes>,IHesabTypeRepository
    { 


        /// <summary>
        /// False because neither mapping direction carries a Status or Modified value for this
        /// entity.
        /// </summary>
        public override bool HasStatus => false;
        public override bool HasModified => false;


        public HesabTypePersistenceRepository(ContextHolder db) : base(db)
        {
            // Assigned here rather than inline. Until Dispose runs, both async mapper properties
            // return this instance.
            Mapper = new mapper();
        }

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Repeat calls return early. Teardown errors are logged and not rethrown, so disposing
        /// never throws to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Non-null only between construction and Dispose.
        /// </summary>
        mapper Mapper { get; set; }

        public override IItemAsyncMapper<HesabTypes, HesabTypeBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<HesabTypeBusiness, HesabTypes> MapToDatabase
        {
            get { return Mapper; }
        }
        /// <summary>
        /// The nested mapper implements only the async interfaces, so any request for a synchronous
        /// read mapper fails with NotSupportedException.
        /// </summary>
        public override IItemMapper<HesabTypes, HesabTypeBusiness> MapFromDatabaseNoneAsync
        {
            get { throw new NotSupportedException(); }
        }


        /// <summary>
        /// Converts in both directions. A null source maps to null, and a given destination is
        /// filled in place rather than replaced.
        /// </summary>
        class mapper : IItemAsyncMapper<HesabTypeBusiness, HesabTypes>,IItemAsyncMapper<HesabTypes, HesabTypeBusiness>
        {
            public Task<HesabTypes> MapAsync(string contextGuid, HesabTypeBusiness source, HesabTypes destination = null, string tranName = "",
                CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult<HesabTypes>(destination);
                    }

                    destination ??= new HesabTypes();

                    // Guid is copied onto an existing destination as well, so the key of a passed
                    // entity follows the business object.
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Code = source.Code;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return Task.FromResult<HesabTypes>(destination);
            }

            public Task<HesabTypeBusiness> MapAsync(string contextGuid, HesabTypes source,
                HesabTypeBusiness destination=null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult<HesabTypeBusiness>(destination);
                    }

                    destination ??= new HesabTypeBusiness(contextGuid);

                    // ContextGuid is set even when a destination is supplied, tying the result to
                    // the context of this call.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Code = source.Code;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return Task.FromResult<HesabTypeBusiness>(destination);
            }

            public Task<List<HesabTypes>> MapListAsync(string contextGuid, IEnumerable<HesabTypeBusiness> source, List<HesabTypes> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                // Conversion of each item in the list is delegated to MapperUtilities, using this
                // instance for each item.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<HesabTypeBusiness>> MapListAsync(string contextGuid, IEnumerable<HesabTypes> source, List<HesabTypeBusiness> destination = null, string tranName = "",
                CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid,  this, destination, tranName);
            }
        }
    }
}
