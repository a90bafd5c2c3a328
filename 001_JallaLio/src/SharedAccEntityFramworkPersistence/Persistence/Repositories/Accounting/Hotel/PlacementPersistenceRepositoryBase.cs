/*
 * Reads placement rows through Entity Framework Core and turns them into placement business
 * objects and report rows. The nested mapper converts in both directions and is exposed through
 * MapFromDatabase and MapToDatabase. The query methods share one pattern: get a context from the
 * holder by transaction name, query, then dispose that context only when no transaction name was
 * given. Errors follow one rule throughout: cancellations pass through, two known driver messages
 * become OperationCanceledException, and anything else is logged and rethrown.
 */
using JallaLio;
using JallaLio.Entities;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Bill;
using EntityCache.Business.Accounting.Bill.Reports;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Bill;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer.Models.Hotel;
using PacketParser.BusinessLayer.Models.Placement;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using SharedAccEntityFramworkPersistence.Entities.Accounting.ReservationClass;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityFrameworkPersistence1 = SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel;

/// <summary>
/// HasStatus and HasModified both return true, matching the Status and Modified values the mapper
/// copies in both directions.
/// </summary>
internal abstract class PlacementPersistenceRepositoryBase : PersistenceSyncRepository<PlacementBusiness, EntityFrameworkPersistence1.Placement>, IPlacementRepository
{
    /// <summary>
    /// Guards Dispose so that a second call returns at once instead of disposing the base again.
    /// </summary>
    private bool _isDisposed;
    /// <summary>
    /// A single mapper instance serves both mapping directions. Dispose clears it, so after
    /// disposal MapFromDatabase and MapToDatabase return null.
    /// </summary>
    private mapper Mapper { get; set; } = new();
    public override PacketParser.Mapping.IItemAsyncMapper<EntityFrameworkPersistence1.Placement, PlacementBusiness> MapFromDatabase => Mapper;
    public override PacketParser.Mapping.IItemAsyncMapper<PlacementBusiness, EntityFrameworkPersistence1.Placement> MapToDatabase => Mapper;
    public override bool HasStatus => true;
    public override bool HasModified => true;
    public PlacementPersistenceRepositoryBase(ContextHolder db) : base(db)
    {

    }

    /// <summary>
    /// Repeated calls do nothing, and any exception raised while disposing is logged rather than
    /// thrown to the caller.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (_isDisposed)
                return;

            _isDisposed = true;
            // Once this runs, both mapping properties yield null, so the repository cannot map
            // after disposal.
            Mapper = null;

            base.Dispose();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
    /// <summary>
    /// Looks up the first row whose Number matches and returns null when there is none. Unlike the
    /// Guid overload, this one does not load the placement's facilities.
    /// </summary>
    public async Task<PlacementBusiness> GetAsync(int number, CancellationToken token, string tranName)
    {
        var dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
        try
        {
            var item = await dbContext.Placement.FirstOrDefaultAsync(q => q.Number == number, token).ConfigureAwait(false);
            if (item == null)
                return null;
            return await MapFromDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
        }
        catch (OperationCanceledException ex)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Matching on message text turns these driver-level cancel or closed-connection
            // failures into OperationCanceledException. Callers then handle a single cancellation
            // type, and these cases are not logged.
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            // When a transaction name is given, the context belongs to that transaction and is
            // reused by later calls in it. Disposing it here would break those calls, so only a
            // context created for this call alone is disposed.
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync().ConfigureAwait(false);
        }
    }
    /// <summary>
    /// Builds a filtered report query and projects it inside the database. A null filter returns
    /// every placement.
    /// </summary>
    public async Task<IEnumerable<PlacementReportsBusiness>> GetAllAsync(RoomFilter filter, CancellationToken token, string tranName)
    {
        var dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
        using var monitor = new JaegerMonitor();
        try
        {
            IQueryable<EntityFrameworkPersistence1.Placement> query = dbContext.Placement;
            if (filter != null)
            {
                if (filter.Status != null)
                    query = query.Where(q => q.Status == filter.Status.Value);

                // A missing or Guid.Empty group means no group condition. For example, a filter
                // with only Status = true set yields just the status predicate.
                if ((filter?.GroupGuid ?? Guid.Empty) != Guid.Empty)
                    query = query.Where(q => q.GroupGuid == filter.GroupGuid.Value);
                if ((filter?.MasterGuid ?? Guid.Empty) != Guid.Empty)
                    query = query.Where(q => q.MasterGuid == filter.MasterGuid.Value);

            }

            // Any() costs an extra round trip before the list query. When nothing matches, the
            // method returns null rather than an empty list, so callers must check for null.
            if (query == null || !query.Any())
                return null;

            // SumPrice adds the facility prices to the base price: a price of 100 with facilities
            // at 20 and 30 gives 150. State is Panding if any order relation exists. Otherwise it
            // is Reserve if some reservation detail with an active master covers the current time,
            // and Temporary if none does. Every LastReserve field comes from the earliest-starting
            // detail among those covering now. HallName is an empty string when there is no
            // master.
            var list = await query.Select(q => new PlacementReportsBusiness()
            {
                Number = q.Number,
                Guid = q.Guid,
                PlacementGroupName = q.ProductGroup.Name,
                ItemCount = q.ItemCount,
                ExtraPrice = q.ExtraPrice,
                MasterGuid = q.MasterGuid,
                SumPrice = q.Price + q.PlacementFacilities.Sum(q => q.Facility.Price),
                Description = q.Description,
                Status = q.Status,
                Title = q.Title,
                ServerStatus = q.ServerStatus,
                State = q.PlacementOrderRelation.Any() ? EnPlacementStatus.Panding :
                q.ReservationDetail.Where(q => q.StartDate <= DateTime.Now && q.EndDate >= DateTime.Now && q.MasterItem.Status).Any() ?
                EnPlacementStatus.Reserve : EnPlacementStatus.Temporary,
                HallName = q.Master == null ? "" : q.Master.Title,
                LastReserveStartDate = q.ReservationDetail.Where(q => q.StartDate <= DateTime.Now && q.EndDate >= DateTime.Now && q.MasterItem.Status).OrderBy(q => q.StartDate).FirstOrDefault().StartDate,
                LastReserveEndDate = q.ReservationDetail.Where(q => q.StartDate <= DateTime.Now && q.EndDate >= DateTime.Now && q.MasterItem.Status).OrderBy(q => q.StartDate).FirstOrDefault().EndDate,
                LastReserveDescription = q.ReservationDetail.Where(q => q.StartDate <= DateTime.Now && q.EndDate >= DateTime.Now && q.MasterItem.Status).OrderBy(q => q.StartDate).FirstOrDefault().Description,
                LastReserveTafsilName = q.ReservationDetail.Where(q => q.StartDate <= DateTime.Now && q.EndDate >= DateTime.Now && q.MasterItem.Status).OrderBy(q => q.StartDate).FirstOrDefault().MasterItem.TafsilItem.Name,
                LastReservePeopleCount = q.ReservationDetail.Where(q => q.StartDate <= DateTime.Now && q.EndDate >= DateTime.Now && q.MasterItem.Status).OrderBy(q => q.StartDate).FirstOrDefault().PeopleCount,
                LastReserveNumber = q.ReservationDetail.Where(q => q.StartDate <= DateTime.Now && q.EndDate >= DateTime.Now && q.MasterItem.Status).OrderBy(q => q.StartDate).FirstOrDefault().MasterItem.Number

            }).ToListAsync().ConfigureAwait(false);

            return list;
        }
        catch (OperationCanceledException ex)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync().ConfigureAwait(false);
        }
    }
    /// <summary>
    /// Loads by key with FindAsync, maps the entity, then attaches its facilities read from the
    /// relation table. Facilities are not part of the mapper, so this overload is the one that
    /// returns them.
    /// </summary>
    public override async Task<PlacementBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
    {
        var dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
        try
        {
            var item = await dbContext.Placement.FindAsync(guid).ConfigureAwait(false);

            var mItem = await MapFromDatabase.MapAsync(ContextGuid, item, tranName: tranName,token:token).ConfigureAwait(false);


            // This only builds the query; Any() then runs a check and the Select below runs the
            // fetch. Each facility is stamped with this repository's ContextGuid and carries its
            // name, price and Modified value.
            var facilitiesItems = dbContext.PlacementFacilitieRelation.Where(q => q.PlacementGuid == guid);
            if (facilitiesItems != null && facilitiesItems.Any())
            {
                var facilities = await facilitiesItems.Select(q => new FacilitiesBusinessWithEmptyConstructor()
                {
                    ContextGuid = this.ContextGuid,
                    Guid = q.FacilitiesGuid,
                    Price = q.Facility.Price,
                    Modified = q.Facility.Modified,
                    Name = q.Facility.Name

                }).ToListAsync().ConfigureAwait(false);
                await mItem.AddRengeFacilities(facilities, false).ConfigureAwait(false);
            }
            
            return mItem;
        }
        catch (OperationCanceledException ex)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync().ConfigureAwait(false);
        }
    }
    public virtual Task<IEnumerable<PlacementKardexViewModel>> GetAllKardexAsync(PlacementKardexFilter filter, CancellationToken token, string tranName)
    {
        throw new NotImplementedException();
    }
    /// <summary>
    /// Returns the first row whose Title equals the name, or null when none does, since the mapper
    /// maps a null entity to null. No ordering is applied, so with duplicate titles this code does
    /// not fix which row comes back.
    /// </summary>
    public async Task<PlacementBusiness> GetAsync(string name, CancellationToken token, string tranName)
    {
        var dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
        using var monitor = new JaegerMonitor();
        try
        {
            var item = await dbContext.Set<EntityFrameworkPersistence1.Placement>().FirstOrDefaultAsync(x => x.Title == name, token).ConfigureAwait(false);
            return await MapFromDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
        }
        catch (OperationCanceledException ex)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync().ConfigureAwait(false);
        }
    }
    // The interface's names for GetNextNumberAsync and GetTypeRoomCountAsync.
    public Task<int> GetNextNumber(CancellationToken token, string tranName) => GetNextNumberAsync(token, tranName);
    public Task<List<RoomTypeModel>> GetTypeRoomCount(CancellationToken token, string tranName) => GetTypeRoomCountAsync(token, tranName);

    /// <summary>
    /// Returns the highest stored Number plus one. With a highest value of 41 the result is 42, and
    /// an empty table gives 1.
    /// </summary>
    public async Task<int> GetNextNumberAsync(CancellationToken token, string tranName)
    {
        var dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
        using var monitor = new JaegerMonitor();

        try
        {
            // Take(1) leaves at most one row, so SingleOrDefault cannot fail on multiple matches.
            var lastItem = await dbContext.Placement.OrderByDescending(x => x.Number).Take(1).SingleOrDefaultAsync(token).ConfigureAwait(false);
            return (lastItem?.Number ?? 0) + 1;
        }
        catch (OperationCanceledException ex)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync().ConfigureAwait(false);
        }
    }
    /// <summary>
    /// Lists the distinct groups that have at least one placement with Status true. A null
    /// GroupGuid becomes Guid.Empty, so all ungrouped placements collapse into a single Guid.Empty
    /// entry.
    /// </summary>
    public async Task<List<Guid>> GetTypePlacementListAsync(CancellationToken token, string tranName)
    {
        var dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
        using var monitor = new JaegerMonitor();

        try
        {
            return await dbContext.Placement.Where(q => q.Status).Select(q => q.GroupGuid ?? Guid.Empty).Distinct().ToListAsync(token).ConfigureAwait(false);
        }
        catch (OperationCanceledException ex)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync().ConfigureAwait(false);
        }
    }
    /// <summary>
    /// Counts placements per group, with or without Status, unlike the list above. For example,
    /// three rows in group A and two with no group give A = 3 and Guid.Empty = 2. ToList runs the
    /// query synchronously inside this async method.
    /// </summary>
    public async Task<List<RoomTypeModel>> GetTypeRoomCountAsync(CancellationToken token, string tranName)
    {
        var dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;

        using var monitor = new JaegerMonitor();

        try
        {
            var query = dbContext.Placement.GroupBy(q => q.GroupGuid)
                .Select(q => new RoomTypeModel() { Count = q.Count(), GroupGuid = q.Key ?? Guid.Empty });
            return query?.ToList();
        }
        catch (OperationCanceledException ex)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await dbContext.DisposeAsync().ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Converts between the placement entity and the business object. The overloads differ only in
    /// parameter types, and the list methods hand each element back to the single-item overloads.
    /// </summary>
    private class mapper : PacketParser.Mapping.IItemAsyncMapper<PlacementBusiness, EntityFrameworkPersistence1.Placement>, PacketParser.Mapping.IItemAsyncMapper<EntityFrameworkPersistence1.Placement, PlacementBusiness>
    {
        /// <summary>
        /// Business to entity: a null source yields null. Otherwise it fills the given destination,
        /// or a new entity when none is passed, with scalar values only; no navigation properties
        /// are set.
        /// </summary>
        public async Task<EntityFrameworkPersistence1.Placement> MapAsync(string contextGuid, PlacementBusiness source, EntityFrameworkPersistence1.Placement destination = null, string tranName = "", CancellationToken token = default)
        {


            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                destination ??= new EntityFrameworkPersistence1.Placement();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.GroupGuid = source.GroupGuid;
                destination.ItemCount = source.ItemCount;
                destination.MasterGuid = source.MasterGuid;
                destination.Price = source.Price;
                destination.ExtraPrice = source.ExtraPrice;
                // The only awaited step in this direction. The number comes from the business
                // object for EnSystem.Hotel, and any failure there goes through the shared error
                // handling below.
                destination.Number = await source.GetNumberAsync(EnSystem.Hotel, token, tranName).ConfigureAwait(false);
                destination.Title = source.Title;
                destination.Description = source.Description;

                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;

                return destination;
            }
            catch (OperationCanceledException ex)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

        }

        /// <summary>
        /// Entity to business runs synchronously and wraps its result in a completed task. A null
        /// source yields null.
        /// </summary>
        public Task<PlacementBusiness> MapAsync(string contextGuid, EntityFrameworkPersistence1.Placement source, PlacementBusiness destination = null, string tranName = "", CancellationToken token = default)
        {


            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }


                destination ??= new PlacementBusiness(contextGuid);
                // ContextGuid is set even when a destination is passed in, so a reused business
                // object ends up bound to the context given here.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.SetNumber(source.Number);
                // Null group and master on the entity become Guid.Empty here. The other direction
                // copies these two values unchanged.
                destination.GroupGuid = source.GroupGuid ?? Guid.Empty;
                destination.ItemCount = source.ItemCount;
                destination.MasterGuid = source.MasterGuid ?? Guid.Empty;
                destination.Price = source.Price;
                destination.ExtraPrice = source.ExtraPrice;
                destination.Title = source.Title;
                destination.Description = source.Description;

                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;

                return Task.FromResult(destination);
            }
            catch (OperationCanceledException ex)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

        }

        /// <summary>
        /// Business-to-entity list mapping is delegated to the shared utility, with this mapper
        /// converting each item.
        /// </summary>
        public Task<List<EntityFrameworkPersistence1.Placement>> MapListAsync(string contextGuid, IEnumerable<PlacementBusiness> source, List<EntityFrameworkPersistence1.Placement> destination = null, string tranName = "", CancellationToken token = default)
        {
            return PacketParser.Mapping.MapperUtilities.MapListAsync<PlacementBusiness, EntityFrameworkPersistence1.Placement>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Entity-to-business list mapping uses the same utility, with this mapper converting each
        /// item.
        /// </summary>
        public Task<List<PlacementBusiness>> MapListAsync(string contextGuid, IEnumerable<EntityFrameworkPersistence1.Placement> source, List<PlacementBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return PacketParser.Mapping.MapperUtilities.MapListAsync<EntityFrameworkPersistence1.Placement, PlacementBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
