/*
 * Loads hotel rooms from the Room set of an Entity Framework context and maps them to RoomBusiness
 * objects through the nested mapper, which also maps back to Room. Each query method gets its
 * context from the inherited holder by transaction name. It disposes that context in its finally
 * block only when the name is null or empty. One mapper instance serves both mapping directions
 * until Dispose clears it.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer.Models.Hotel;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    class RoomPersistenceRepository : PersistenceRepository<RoomBusiness, Room>, IRoomRepository
    {
        /// <summary>
        /// The mapper holds no state, so this one instance backs both MapFromDatabase and
        /// MapToDatabase.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public RoomPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public override void Dispose()
        {
            try
            {
                // After this, MapFromDatabase and MapToDatabase return null, so no mapping call
                // can follow Dispose.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        public async Task<RoomBusiness> GetAsync(int number, string tranName)
        {
            // The cast assumes the holder returns an Acc_ModelContext for this transaction name
            // and throws InvalidCastException otherwise.
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            try
            {
                // With no ordering, if several rooms share a number, which one comes back is up to
                // the database.
                var item = await dbContext.Room.FirstOrDefaultAsync(q => q.Number == number);

                if (item == null)
                {
                    return null;
                }

                // The mapper creates a new RoomBusiness tagged with this repository's ContextGuid.
                var mappedItem = await MapFromDatabase.MapAsync(ContextGuid, item, tranName: tranName);
                return mappedItem;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A context reached through a named transaction is left open here, so later calls
                // under the same name still use it.
                if (String.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }

        public async Task<int> GetNextNumber(string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            using (var jm = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    // Sorting by Number descending and taking one row returns the highest number
                    // or null on an empty table.
                    var x = await dbContext.Room
                        .OrderByDescending(x => x.Number)
                        .Take(1)
                        .SingleOrDefaultAsync();
                    // For numbers 101, 102 and 105 this yields 106, and an empty table yields 1,
                    // so gaps below the maximum are never reused.
                    int n = (x?.Number ?? 0) + 1;

                    return n;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync();
                }
            }
        }


        public async Task<List<EnRoomType>> GetTypeRoomListAsync(string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            using (var jm = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {                    
                    // Only rooms whose Status is true count here, and each type appears once, in
                    // no guaranteed order.
                    return await dbContext.Room.Where(q => q.Status).Select(q => q.Type).Distinct().ToListAsync();
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync();
                }
            }
        }

        public async Task<List<RoomTypeModel>> GetTypeRoomCount(string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            using (var jm = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    // This runs synchronously through ToList and counts every room whatever its
                    // Status. Three rooms of one type and one of another give two entries, with
                    // counts 3 and 1.
                    return dbContext.Room.GroupBy(q => q.Type)
                        .Select(q => new RoomTypeModel { Count = q.Count(), Type = q.Key }).ToList();
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync();
                }
            }
        }

        public async Task<IEnumerable<RoomBusiness>> GetAllAsync(RoomFilter filter, string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            using (var jm = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    // The query is only composed here, and nothing reaches the database until Any
                    // or the mapping enumerates it.
                    IQueryable<Room> q = dbContext.Room;

                    if (filter != null)
                    {
                        if (filter.Status.HasValue)
                        {
                            q = q.Where(q => q.Status == filter.Status.Value);
                        }

                        // EnRoomType.ALL works like an unset type and applies no type filter.
                        if (filter.Type.HasValue && filter.Type != EnRoomType.ALL)
                        {
                            q = q.Where(q => q.Type == filter.Type.Value);
                        }
                    }

                    // Any sends its own query, and an empty result returns null rather than an
                    // empty list, so callers must check for null.
                    if (!q.Any())
                        return null;

                    // The filtered query is handed over as IEnumerable<Room>, so enumerating it
                    // during mapping runs it against the database again.
                    var businesses = await MapFromDatabase.MapListAsync(ContextGuid, q, tranName: tranName);

                    return businesses;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (String.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// No synchronous mapper exists, and reading this property throws NotImplementedException.
        /// </summary>
        public override IItemMapper<Room, RoomBusiness> MapFromDatabaseNoneAsync => throw new NotImplementedException();
        public override IItemAsyncMapper<Room, RoomBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<RoomBusiness, Room> MapToDatabase => Mapper;
        /// <summary>
        /// Room carries both Status and Modified, and both mapping directions copy these fields.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Both directions copy the same fields: Guid, Modified, Status, Number, Type, BedCount,
        /// MasterGuid, PricePerNight and ExtraPrice.
        /// </summary>
        class mapper : PacketParser.Mapping.IItemAsyncMapper<RoomBusiness, Room>, PacketParser.Mapping.IItemAsyncMapper<Room, RoomBusiness>
        {
            /// <summary>
            /// A null source gives a null result. A destination that is passed in is updated in
            /// place, and otherwise a new Room is built. The contextGuid, tranName and token
            /// arguments are not used here.
            /// </summary>
            public Task<Room> MapAsync(string contextGuid, RoomBusiness source, Room destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new Room();

                    // Copying Guid lets the entity keep the business object's identity.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;

                    destination.Number = source.Number;
                    destination.Type = source.Type;
                    destination.BedCount = source.BedCount;
                    destination.MasterGuid = source.MasterGuid;
                    destination.PricePerNight = source.PricePerNight;
                    destination.ExtraPrice = source.ExtraPrice;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// ContextGuid goes to the constructor for a new object and is also set below, so a
            /// destination that is passed in is re-tagged with the current context.
            /// </summary>
            public Task<RoomBusiness> MapAsync(string contextGuid, Room source, RoomBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {                    
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new RoomBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;

                    destination.Number = source.Number;
                    destination.Type = source.Type;
                    destination.BedCount = source.BedCount;
                    destination.MasterGuid = source.MasterGuid;
                    destination.PricePerNight = source.PricePerNight;
                    destination.ExtraPrice = source.ExtraPrice;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// List mapping in both directions passes through MapperUtilities with this mapper, and
            /// the cancellation token is not forwarded.
            /// </summary>
            public Task<List<Room>> MapListAsync(string contextGuid, IEnumerable<RoomBusiness> source, List<Room> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<RoomBusiness>> MapListAsync(string contextGuid, IEnumerable<Room> source, List<RoomBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
