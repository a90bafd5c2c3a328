/*
 * Stores and loads reservations through an Entity Framework context, converting between stored
 * Reservation rows and ReservationBusiness objects with one nested mapper that works in both
 * directions. A save writes the master row first. It then reconciles the detail lines: stored
 * lines missing from the incoming list are removed, and the rest go to a detail repository built
 * on the same context holder. Reads either borrow the context bound to a named transaction or,
 * when no name is given, use a context they dispose themselves in a finally block. Next-number
 * lookup, lookup by number and a date-overlap query over detail lines complete the operations, and
 * one abstract query is left to the deriving class.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Reservation;
using EntityCache.Core.Repository.Accounting.Reservation;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Placement;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.ReservationClass;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.ReservationClass
{
    /// <summary>
    /// Abstract base for reservation repositories; it supplies saving, loading and mapping, and a
    /// deriving class supplies the report query declared below.
    /// </summary>
    internal abstract class ReservationBasePersistanceRepository
         : PersistenceSyncRepository<ReservationBusiness, Reservation>,
         IReservationRepository
    {
        // Written by the repository that derives from this base.
        public abstract System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<ReservationReportBusiness>> GetAllModelAsync(PacketParser.Filters.Hotel.ReservationFilter filter, System.Threading.CancellationToken token, string tranName = null);

        /// <summary>
        /// برای کپسوله کردن فرآیند نگاشت هم در پرسیستنس و هم در بیزنسس
        /// از این نوع تودرتو استفاده شده است
        /// </summary>

        #region properties
        private ReservationDetailPersistanceRepository _detRepo;
        /// <summary>
        /// One instance implements both mapping interfaces, so MapFromDatabase and MapToDatabase
        /// return the same object; after Dispose clears it, both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #endregion
        #region Constructor
        /// <summary>
        /// The detail repository is built on the same ContextHolder, so the detail lines are saved
        /// and read through the same named transactions as the master row.
        /// </summary>
        public ReservationBasePersistanceRepository(ContextHolder db) : base(db)
        {
            _detRepo = new ReservationDetailPersistanceRepository(db);
        }

        /// <summary>
        /// IsDisposed makes a second call return at once, and it is set before base.Dispose so that
        /// an exception in the base still leaves the object marked disposed; any exception is
        /// logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
        #region Abstract
        /// <summary>
        /// These overrides report true to the base repository; the mapper copies both Status and
        /// Modified in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }

        public override IItemAsyncMapper<Reservation, ReservationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<ReservationBusiness, Reservation> MapToDatabase => Mapper;

        /// <summary>
        /// Saves one reservation and its detail lines inside the named transaction; a null or empty
        /// transaction name is rejected before any work starts.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync
            (ReservationBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))//هیچ تراکنشی ایجاد نشده است
                throw new ArgumentNullException(nameof(tranName));

            // The monitor is created for the duration of the call and disposed when the method
            // exits, by any path.
            using var j = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName)
                      .ConfigureAwait(false);

                // The destination is passed as null, so a fresh Reservation row object is built
                // from the business item, and AddOrUpdateAsync then uses its Guid to decide
                // between insert and update.
                var record = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);

                ret.AddReturnedValue(
                    await dbContext.AddOrUpdateAsync(record, record.Guid).ConfigureAwait(false));
                // If the master row save reported an error, the detail lines are neither removed
                // nor saved.
                if (ret.HasError) return ret;

                if (item.DetailList != null)//افزودن مسافران
                {
                    // This stays a query over the stored lines of this master; it runs when Any is
                    // called, and the incoming Guids are compared inside the query that follows.
                    var masterDetails = dbContext.ReservationDetail.Where(q => q.MasterGuid == item.Guid);
                    if (masterDetails != null && masterDetails.Any())
                    {
                        // Stored detail lines whose Guid is no longer in the incoming DetailList
                        // are removed before the remaining lines are saved, so the database ends
                        // up with exactly the lines sent. The removal runs whenever DetailList
                        // is not null, so an empty list removes all stored lines; a null list
                        // leaves its stored lines untouched.
                        var deleteItemsGuid = masterDetails.Where(q => !item.DetailList.Select(d => d.Guid).Contains(q.Guid));
                        // RemoveRange marks the unmatched rows as deleted in this context; they
                        // are removed from the database when the transaction's context is saved.
                        if (deleteItemsGuid != null && deleteItemsGuid.Any())
                            dbContext.ReservationDetail.RemoveRange(deleteItemsGuid);
                    }
                    // With an empty list, the stored lines have already been marked for removal
                    // above, so there is nothing left to pass to the detail repository.
                    if (item.DetailList.Any())
                        ret.AddReturnedValue(await _detRepo.SaveAsync(item.DetailList, item.Guid, token, tranName)
                       .ConfigureAwait(false));
                }

                return ret;
            }
            catch (System.OperationCanceledException)
            {
                // Cancellation is rethrown as it is and is not logged.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is logged and then rethrown, so the caller sees the
                // exception rather than a returned result.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                throw;
            }
        }
        /// <summary>
        /// The context is obtained before the try block, so if GetContextAsync itself fails, the
        /// finally block does not run and there is nothing to dispose.
        /// </summary>
        public override async Task<ReservationBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName)
                     .ConfigureAwait(false);

            using var j = new JaegerMonitor();
            try
            {
                // FindAsync looks up by primary key and can return an entity the context is
                // already tracking without querying the database.
                var rec = await dbContext.Reservation.FindAsync(guid)
                    .ConfigureAwait(false);

                // An unknown Guid yields null, and no detail lines are loaded.
                if (rec == null) return null;

                var ret = await MapFromDatabase.MapAsync(ContextGuid, rec,
                    null, tranName, token).ConfigureAwait(false);

                // The detail repository fills the detail lines of the mapped object in place; this
                // is what the number-based overload does not do.
                await _detRepo.GetAllAsync(ret, token, tranName).ConfigureAwait(false);
                return ret;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // These two messages are turned into OperationCanceledException, so a user cancel
                // or a closed connection reaches the caller as a cancellation and is not logged.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Without a transaction name, this method owns the context and disposes it; with a
                // name, the context belongs to the transaction and stays open for later calls.
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync().ConfigureAwait(false);
            }
        }

        #endregion Abstract
        #region ExtraFunction

        /// <summary>
        /// Returns the highest stored Number plus one: with stored numbers 3, 7 and 5 the result is
        /// 8, and an empty table gives 0 + 1 = 1.
        /// </summary>
        public async Task<int> GetNextNumberAsync(CancellationToken token, string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName)
                      .ConfigureAwait(false);

            try
            {
                // Ordering by Number descending and taking one row fetches only the row with the
                // largest number, and Take(1) keeps SingleOrDefaultAsync from throwing on more
                // than one row.
                var last = await dbContext.Reservation.OrderByDescending(x => x.Number)
                    .Take(1)
                    .SingleOrDefaultAsync(token)
                    .ConfigureAwait(false);
                return (last?.Number ?? 0) + 1;
            }
            catch (System.Threading.ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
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
        /// Finds a reservation by its Number; SingleOrDefaultAsync throws if two rows share the
        /// number, and that exception is logged and rethrown.
        /// </summary>
        public async Task<ReservationBusiness> GetAsync
            (int number, CancellationToken token, string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName)
                      .ConfigureAwait(false);

            try
            {
                var rec = await dbContext.Reservation
                    .SingleOrDefaultAsync(q => q.Number == number, token)
                    .ConfigureAwait(false);

                if (rec == null) return null;

                // Only the master row is mapped here; the detail lines are left unloaded.
                return await MapFromDatabase.MapAsync(ContextGuid, rec,
                    null,
                    tranName, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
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
        /// Returns the detail lines of active reservations at one placement whose stay overlaps the
        /// range from startDate to endDate, with both ends inclusive.
        /// </summary>
        public async Task<IEnumerable<ReservationDetailViewModel>>
            GetAllDetailsInDateAsync
            (Guid placementGuid, DateTime startDate, DateTime endDate,
            CancellationToken token, string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName)
                     .ConfigureAwait(false);

            try
            {
                // For the range 10 to 20: a stay of 5 to 15 matches the first case, 15 to 25 the
                // second, 12 to 18 the third and 5 to 25 the fourth. A stay of 5 to 8 fails
                // EndDate >= startDate, and 22 to 30 matches none of the cases. A stay ending
                // exactly on startDate is still included.
                var filterData = await dbContext.ReservationDetail.Where(q => q.MasterItem.Status
                && q.EndDate >= startDate &&
                q.PlacementGuid == placementGuid &&
                ((q.StartDate <= startDate && q.EndDate <= endDate) ||
                (q.StartDate <= endDate && q.EndDate >= endDate) ||
                (q.StartDate >= startDate && q.EndDate <= endDate) ||
                (q.StartDate <= startDate && q.EndDate >= endDate))).ToListAsync(token)
                .ConfigureAwait(false);


                // The Select is deferred and runs over the list already loaded into memory when
                // the caller enumerates it, so it does not need the context that the finally block
                // may dispose.
                return filterData != null
                    ? filterData.Select(
                    q =>
                    {
                        var item = new ReservationDetailViewModel
                        {
                            Description = q.Description,
                            EndDate = q.EndDate,
                            StartDate = q.StartDate,
                            Guid = q.Guid,
                            MasterGuid = q.MasterGuid,
                            OrderGuid = q.OrderGuid,
                            PeopleCount = q.PeopleCount,
                            PlacementGuid = q.PlacementGuid
                        };
                        return item;

                    })
                    : null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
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
        /// کلاس تودرتو
        ///  برای مرتب سازی و کامپوزیت کردن کدهای مربوط به مپر
        /// </summary>
        private class mapper
            : IItemAsyncMapper<Reservation, ReservationBusiness>,
            IItemAsyncMapper<ReservationBusiness, Reservation>
        {
            #region interface IMapper Member

            #region "From Database"

            //اطلاعات به چه کسی پاس گرفته شوند
            // از اینجا
            //خط پایین ، مپ کردن فیلدها
            //به چه چیزی
            #region TO ENTITY
            public Task<ReservationBusiness> MapAsync(string contextGuid,
                Reservation source, ReservationBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                // Copies a stored row into a business object; when a destination is passed in, its
                // fields are overwritten in place instead of a new object being built.
                try
                {
                    // A null row maps to a null result, whatever destination was passed.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    //در صورتی که مقصد خالی نبود (نال نبود)
                    //new نیاز نیست
                    destination ??= new ReservationBusiness(contextGuid);
                    //اگر خالی باشد
                    // یک آبجکت جدید با گویید می سازد

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.DateM = source.DateM;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.OrderGuid = source.OrderGuid;

                    destination.CashierGuid = source.CashierGuid;
                    destination.ReceptionGuid = source.ReceptionGuid;

                    destination.Number = source.Number;
                    // Objects mapped from the database are marked NotChanged, so they start out as
                    // unchanged relative to the stored row.
                    destination.ChangeStatus = EntityChangeSt.NotChanged;//FROM DATABASE
                    // The delivery and server fields are copied one to one, so both directions
                    // carry the same values for them.
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    return Task.FromResult(destination);
                }
                catch (System.OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                         ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            #endregion
            #region TO DATABASE
            /// <summary>
            /// Copies a business object into a row object with the same fields as the other
            /// direction, except ContextGuid and ChangeStatus, which the row does not receive.
            /// </summary>
            public Task<Reservation> MapAsync(string contextGuid,
                ReservationBusiness source, Reservation destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null business object maps to null, so a caller passing null gets no row
                    // object back.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new Reservation();
                    //اگر خالی باشد
                    // یک آبجکت جدید با گویید می سازد

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.DateM = source.DateM;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.OrderGuid = source.OrderGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.ReceptionGuid = source.ReceptionGuid;

                    destination.Number = source.Number;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;

                    return Task.FromResult(destination);
                }
                catch (System.OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                   ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            #endregion
            #endregion "From Database"
            #region TO Entity
            #region Map List

            /// <summary>
            /// Maps a sequence of stored rows into business objects, reusing the destination list
            /// when one is given.
            /// </summary>
            public Task<List<ReservationBusiness>> MapListAsync(string contextGuid,
               IEnumerable<Reservation> source, List<ReservationBusiness> destination = null,
               string tranName = "", CancellationToken token = default)
            {
                // Both list overloads hand the work to MapperUtilities with this mapper, so item
                // mapping stays in the two single-item methods.
                return MapperUtilities.MapListAsync(source, contextGuid,
                   this, destination, tranName);
            }

            #endregion

            #endregion
            #region TO DATABASE
            /// <summary>
            /// Maps business objects back into row objects for the database, again through the
            /// single-item method of this mapper.
            /// </summary>
            public Task<List<Reservation>> MapListAsync(string contextGuid,
               IEnumerable<ReservationBusiness> source, List<Reservation> destination = null,
               string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this,
                    destination, tranName);
            }
            #endregion

            #endregion interface IMapper Member
        }
        #endregion
    }
}
