/*
 * Reads and writes hotel placement rows through Entity Framework, converting between the Placement
 * entity and PlacementBusiness with a nested two-way async mapper. Each query method gets a
 * context from the holder for the transaction name, casts it to Acc_ModelContext, runs its LINQ
 * query, logs and rethrows any failure, and disposes the context in finally only when the
 * transaction name is empty. A caller inside a named transaction therefore keeps the shared
 * context open across several calls. The Guid lookup also loads the placement's facilities and
 * attaches them to the returned business object.
 */
using EntityCache.Business.Accounting.Bill;
using EntityCache.Business.Accounting.Bill.Reports;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Bill;
using Microsoft.EntityFrameworkCore;
using JallaLio;
using JallaLio.Persistence;
using PacketParser.BusinessLayer.Models.Hotel;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;
using PacketParser.Mapping;
using Serilog;
using Log = Serilog.Log;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using JallaLio.Entities;
using EntityCache.Business.Accounting.Hotel;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    internal class PlacementPersistenceRepository : PersistenceRepository<PlacementBusiness, Placement>, IPlacementRepository
    {
        /// <summary>
        /// Set by the first Dispose so that later calls return at once instead of disposing the
        /// base twice.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Passes the string form of Guid.Empty to the PlacementBusiness constructor, the argument
        /// the mapper otherwise fills with the context Guid, so instances can be built with an
        /// object initializer.
        /// </summary>
        internal class PlacementWhitEmptyConstructor : PlacementBusiness
        {
            public PlacementWhitEmptyConstructor() : base(Guid.Empty.ToString())
            {

            }
        }


        #region mapper




        /// <summary>
        /// Only async mapping is available, so anything that asks for the synchronous mapper gets
        /// NotSupportedException.
        /// </summary>
        public override IItemMapper<Placement, PlacementBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();
        /// <summary>
        /// Both mapping directions are served by the one Mapper instance, so after Dispose sets it
        /// to null these properties return null.
        /// </summary>
        public override IItemAsyncMapper<Placement, PlacementBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PlacementBusiness, Placement> MapToDatabase => Mapper;
        /// <summary>
        /// These flags tell the base repository that Placement carries Status and Modified columns.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        private mapper Mapper { get; set; } = new mapper();

        private class mapper : IItemAsyncMapper<PlacementBusiness, Placement>, IItemAsyncMapper<Placement, PlacementBusiness>
        {
            /// <summary>
            /// Business-to-entity direction: a null source yields null, and a supplied destination
            /// is updated in place rather than replaced.
            /// </summary>
            public async Task<Placement> MapAsync(string contextGuid, PlacementBusiness source, Placement destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                        destination = new Placement();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.GroupGuid = source.GroupGuid;
                    destination.ItemCount = source.ItemCount;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Price = source.Price;
                    destination.ExtraPrice = source.ExtraPrice;
                    // Number is not a plain copy; it comes from an awaited GetNumberAsync for the
                    // Hotel system, passing the transaction name and token, so mapping an item can
                    // itself wait on storage.
                    destination.Number = await source.GetNumberAsync(PacketParser.Entities.EnSystem.Hotel, token, tranName);
                }
                catch (Exception ex)
                {
                    // The exception is logged and rethrown unchanged, so callers still see the
                    // original failure.
                    Log.Error(ex, "");
                    throw;
                }
                return destination;
            }
            /// <summary>
            /// Entity-to-business direction: ContextGuid is assigned even to a supplied
            /// destination, so a reused object picks up the current context.
            /// </summary>
            public async Task<PlacementBusiness> MapAsync(string contextGuid, Placement source, PlacementBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                        destination = new PlacementBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    // Number goes through SetNumber rather than an awaited lookup, because the
                    // entity already holds the stored value.
                    destination.SetNumber(source.Number);
                    destination.GroupGuid = source.GroupGuid;
                    destination.ItemCount = source.ItemCount;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Price = source.Price;
                    destination.ExtraPrice = source.ExtraPrice;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return destination;
            }
            /// <summary>
            /// The list is handed to MapperUtilities, which maps up to 20 items in parallel through
            /// this mapper's single-item method.
            /// </summary>
            public Task<List<Placement>> MapListAsync(string contextGuid, IEnumerable<PlacementBusiness> source, List<Placement> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<PlacementBusiness, Placement>(source, contextGuid, this,
                    destination, tranName: tranName, degreeOfParallelism: 20);
            }
            /// <summary>
            /// Same parallel list mapping as above, in the entity-to-business direction.
            /// </summary>
            public Task<List<PlacementBusiness>> MapListAsync(string contextGuid, IEnumerable<Placement> source, List<PlacementBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<Placement, PlacementBusiness>(source, contextGuid, this,
                    destination, tranName: tranName, degreeOfParallelism: 20);
            }
        }
        #endregion



        /// <summary>
        /// Dispose clears the mapper and then calls the base; an exception here is logged and
        /// swallowed rather than thrown.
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
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public PlacementPersistenceRepository(ContextHolder db) : base(db)
        {
        }



        /// <summary>
        /// Finds the first placement with the given Number; returns null when none matches, and
        /// otherwise maps it with the current ContextGuid.
        /// </summary>
        public async Task<PlacementBusiness> GetAsync(int number, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            var db = (Acc_ModelContext)context;
            try
            {
                var item = await db.Placement.FirstOrDefaultAsync(q => q.Number == number, token);
                if (item == null)
                    return null;

                return await MapFromDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Only a context opened for this call alone is disposed; with a transaction name
                // the context belongs to the caller.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync(nameof(GetAsync));
            }
        }

        /// <summary>
        /// Returns the highest stored Number plus one, or 1 when the table is empty; for example,
        /// if the largest Number is 41, the result is 42.
        /// </summary>
        public async Task<int> GetNextNumber(CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            var db = (Acc_ModelContext)context;
            // The monitor is disposed when the method exits, so it spans the whole query.
            using var monitor = new JaegerMonitor();
            try
            {
                var item = await db.Placement.OrderByDescending(x => x.Number).Take(1).SingleOrDefaultAsync(token);
                return (item?.Number ?? 0) + 1;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync(nameof(GetNextNumber));
            }
        }

        /// <summary>
        /// Returns each GroupGuid once, taken only from placements whose Status is true.
        /// </summary>
        public async Task<List<Guid>> GetTypePlacementListAsync(CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            var db = (Acc_ModelContext)context;
           using  var monitor = new JaegerMonitor();
            try
            {
                return await db.Placement.
                    Where(q => q.Status).Select(q => q.GroupGuid).Distinct().ToListAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync(nameof(GetTypePlacementListAsync));
            }
        }

        /// <summary>
        /// Groups all placements by GroupGuid regardless of Status; for example, three rows in
        /// group A and one in group B give two models with counts 3 and 1.
        /// </summary>
        public async Task<List<RoomTypeModel>> GetTypeRoomCount(CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            var db = (Acc_ModelContext)context;
           using  var monitor = new JaegerMonitor();
            try
            {
                // The query runs synchronously with ToList, and the token is not used for it.
                return db.Placement.GroupBy(q => q.GroupGuid)
                    .Select(q => new RoomTypeModel()
                    {
                        Count = q.Count(),
                        GroupGuid = q.Key
                    }).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync(nameof(GetTypeRoomCount));
            }
        }

        /// <summary>
        /// With a null filter every placement is returned; otherwise each set filter field narrows
        /// the query.
        /// </summary>
        public async Task<IEnumerable<PlacementReportsBusiness>> GetAllAsync(RoomFilter filter, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            var db = (Acc_ModelContext)context;
            using var monitor = new JaegerMonitor();
            try
            {
                var q = db.Placement.AsQueryable();
                if (filter != null)
                {
                    if (filter.Status != null)
                    {
                        q = q.Where(q => q.Status == filter.Status.Value);
                    }
                    // A GroupGuid of null or Guid.Empty is treated as no group filter.
                    if (filter.GroupGuid != null && filter.GroupGuid != Guid.Empty)
                    {
                        q = q.Where(q => q.GroupGuid == filter.GroupGuid);
                    }
                }

                // The projection runs in the database; MasterGuid receives the master's Title, and
                // SumPrice adds each linked facility's price to the placement price, so a price of
                // 100 with facilities at 20 and 30 gives 150.
                return await q.Select(q => new PlacementReportsBusiness()
                {
                    Number=q.Number,
                    Guid=q.Guid,
                    PlacementGroupName=q.ProductGroup.Name,
                    ItemCount=q.ItemCount,
                    ExtraPrice=q.ExtraPrice,
                    MasterGuid=q.Master.Title,
                    SumPrice=q.Price+q.PlacementFacilities.Sum(q=>q.Facility.Price)
                }).ToListAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync(nameof(GetAllAsync));
            }
        }


        /// <summary>
        /// Loads the placement by primary key with FindAsync, maps it, then attaches its facilities
        /// from the relation table.
        /// </summary>
        public override async Task<PlacementBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);
            var db = (Acc_ModelContext)context;
            try
            {
                var item = await db.Placement.FindAsync(guid);
                var res = await MapFromDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
                // The relation query is not run here; Any() below issues one query and the
                // projection issues a second.
                var list = db.PlacementFacilitieRelation.Where(q => q.PlacementGuid == guid);
                if (list!=null&& list.Any())
                {
                    // Each facility is built through the empty-constructor type with the
                    // repository's ContextGuid, and its price, Modified and name are read from the
                    // linked Facility row.
                    var lstfacilities = await list.Select(q => new FacilitiesBusinessWithEmptyConstructor()
                    {
                        ContextGuid = ContextGuid,
                        Guid = q.FacilitiesGuid,
                        Price = q.Facility.Price,
                        Modified= q.Facility.Modified,
                        Name=q.Facility.Name

                    }).ToListAsync();
                    await res.AddRengeFacilities(lstfacilities,false);
                }

                return res;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync(nameof(GetAsync));
            }
        }


    }
}
