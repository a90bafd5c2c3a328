/*
 * Loads reservation detail rows and maps them between the Entity Framework entity
 * ReservationDetail and the business object ReservationDetailBusiness. GetAllAsync queries the
 * rows whose MasterGuid equals a reservation's Guid. It maps each row through the nested mapper
 * onto a business object built by the factory, then adds it to that reservation. One mapper
 * instance serves both directions through MapFromDatabase and MapToDatabase, and Dispose clears
 * it. Error messages that signal cancellation or a closed connection become
 * OperationCanceledException; other errors are logged and rethrown.
 */
#region

using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Reservation;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Reservation;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.ReservationClass;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#endregion

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.ReservationClass;

internal class ReservationDetailPersistanceRepository : PersistenceMasterRepository<ReservationDetailBusiness, ReservationDetail>, IReservationDetailRepository
{
    public bool IsDisposed { get; private set; }
    public override IItemAsyncMapper<ReservationDetail, ReservationDetailBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<ReservationDetailBusiness, ReservationDetail> MapToDatabase => Mapper;
    /// <summary>
    /// Both mapping properties return this instance, so after Dispose sets it to null they return
    /// null as well.
    /// </summary>
    private mapper Mapper { get; set; } = new();
    public ReservationDetailPersistanceRepository(ContextHolder dbContext) : base(dbContext)
    {
    }

    public override void Dispose()
    {
        try
        {
            // The flag makes repeated Dispose calls no-ops, so base.Dispose runs at most once.
            if (IsDisposed) return;
            IsDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            // Exceptions raised while disposing are logged and swallowed rather than propagated to
            // the caller.
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    public async Task GetAllAsync(ReservationBusiness master, CancellationToken token, string tranName)
    {
        using (new JaegerMonitor())
        {
            // The context is fetched for the given transaction name, so detail loading can run
            // against the same context as other work in that transaction.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // Filtering by MasterGuid returns only this reservation's details. An empty result
                // adds nothing and leaves the master unchanged.
                var list = await context.ReservationDetail.Where(x => x.MasterGuid == master.Guid).ToListAsync(token).ConfigureAwait(false);
                if (list != null && list.Any())
                {
                    foreach (var item in list)
                    {
                        // Each row gets its own business object from the factory, created for this
                        // master. The mapper requires a non-null destination and throws otherwise.
                        var b = await MapFromDatabase.MapAsync(Context.Guid, item, await ReservationDetailBusiness.GetFactoryAsync(ContextGuid, master).ConfigureAwait(false), tranName, token).ConfigureAwait(false);
                        await master.AddDetailAsync(b, token).ConfigureAwait(false);
                    }
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                // Matching these two message texts turns provider-level cancellation or a dropped
                // connection into OperationCanceledException, so callers handle them like a token
                // cancellation instead of logging them as faults.
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exc);
                throw;
            }
            finally
            {
                // The context is disposed here only when no transaction name was given. With a
                // named transaction, it is left open.
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAllAsync)).ConfigureAwait(false);
            }
        }
    }


    private class mapper : IItemAsyncMapper<ReservationDetail, ReservationDetailBusiness>, IItemAsyncMapper<ReservationDetailBusiness, ReservationDetail>
    {
        public async Task<ReservationDetailBusiness> MapAsync(string contextGuid, ReservationDetail source, ReservationDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // The database-to-business direction never creates its own object, because the
            // business object must come from its factory with the right master and context.
            // Calling without one throws.
            if (destination == null)
            {
                throw new NotImplementedException("Please Fill Destination !!");
            }

            try
            {
                // A null row maps to a null result; the supplied destination is not modified.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Description = source.Description;
                destination.OrderGuid = source.OrderGuid;
                // PlacementGuid is set through an awaited setter with EnSystem.Acc instead of a
                // plain assignment, so the business object can do its own asynchronous work when
                // the placement changes.
                await destination.SetPlacementGuidAsync(source.PlacementGuid, EnSystem.Acc, token, tranName).ConfigureAwait(false);
                destination.StartDate = source.StartDate;
                destination.EndDate = source.EndDate;
                destination.PeopleCount = source.PeopleCount;
                return destination;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception excep)
            {
                if (excep.Message.Contains("Operation cancelled by user.") || excep.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(excep);
                throw;
            }
        }

        /// <summary>
        /// The business-to-database direction creates a new entity when none is supplied. It copies
        /// the same fields except ContextGuid, which exists only on the business side.
        /// </summary>
        public Task<ReservationDetail> MapAsync(string contextGuid, ReservationDetailBusiness source, ReservationDetail destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new ReservationDetail();
                }

                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Description = source.Description;
                destination.OrderGuid = source.OrderGuid;
                destination.PlacementGuid = source.PlacementGuid;
                destination.StartDate = source.StartDate;
                destination.EndDate = source.EndDate;
                destination.PeopleCount = source.PeopleCount;

                return Task.FromResult(destination);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exc);
                throw;
            }
        }

        /// <summary>
        /// List mapping is delegated to MapperUtilities, with this mapper passed as the per-item
        /// mapper for each element.
        /// </summary>
        public Task<List<ReservationDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<ReservationDetail> source, List<ReservationDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<ReservationDetail>> MapListAsync(string contextGuid, IEnumerable<ReservationDetailBusiness> source, List<ReservationDetail> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
