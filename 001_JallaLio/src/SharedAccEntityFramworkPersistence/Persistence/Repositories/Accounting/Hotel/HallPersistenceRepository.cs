using EntityCache.Business.Accounting.Hotel;
using EntityCache.Business.Core;
using EntityCache.Core.Repository.Accounting.Hotel;
using JallaLio;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Persistence;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using EntityCache.Core;

// کلاس های تعریف شده این فایل بوسیله جنراتور تولید شده اند

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    /// <summary>
    /// مخزن ذخیره سازی بانک اطلاعاتی برای موجودیت سالن
    /// </summary>
    internal class HallPersistenceRepository : PersistenceSyncRepository<HallBusiness ,Hall>, IHallRepository
    {
        #region Mapper
        /// <summary>
        /// نگاشت کننده بانک اطلاعاتی به مدل برنامه کاربردی 
        /// </summary>
        public override IItemAsyncMapper<Hall, HallBusiness> MapFromDatabase => Mapper;

        /// <summary>
        /// نگاشت کننده مدل برنامه کاربردی به بانک اطلاعاتی
        /// </summary>
        public override IItemAsyncMapper<HallBusiness, Hall> MapToDatabase => Mapper;

        /// <summary>
        /// نگاشت کننده مدل برنامه کاربردی به بانک اطلاعاتی و بالعکس
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// نگاشت کننده دو طرفه ساده
        /// </summary>
        private class mapper : IItemAsyncMapper<HallBusiness, Hall>, IItemAsyncMapper<Hall, HallBusiness>
        {
            #region IItemAsyncMapper
            /// <summary>
            /// درون ریزی غیرهمزمان از برنامه کاربردی به بانک اطلاعاتی 
            /// </summary>
            /// <param name="contextGuid">شناسه منحصر بفرد نمونه کلاس</param>
            /// <param name="source">آیتم مورد نظر برای نگاشت</param>
            /// <param name="destination">آیتم مقصد جهت نگاشت</param>
            /// <param name="tranName">نام تراکنش در صف اجرایی</param>
            /// <returns>آیتم یا فهرست نگاشت یافته</returns>
            public Task<Hall> MapAsync(string contextGuid, HallBusiness source, Hall destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    // A null source maps to null, discarding any supplied destination, so the
                    // caller can tell that nothing was mapped.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // Passing an existing tracked row updates it in place; otherwise a new row
                    // object is created that is not yet attached to any context.
                    destination = destination ?? new Hall();
                    #region Parameters Mapping
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Title = source.Title;
                    destination.MasterGuid = source.MasterGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    #endregion
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Same message-based translation to cancellation as in the repository methods,
                    // so mapping failures caused by a closed connection are not logged.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// برون ریزی غیرهمزمان از بانک اطلاعاتی به برنامه کاربردی
            /// </summary>
            /// <param name="contextGuid">شناسه منحصر بفرد نمونه کلاس</param>
            /// <param name="source">آیتم مورد نظر برای نگاشت</param>
            /// <param name="destination">آیتم مقصد جهت نگاشت</param>
            /// <returns>آیتم یا فهرست نگاشت یافته</returns>
            public Task<HallBusiness> MapAsync(string contextGuid, Hall source, 
                HallBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    // A null row maps to null even when a destination object was supplied.
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        #region Parameters Mapping
                        // A supplied destination is reused and overwritten field by field; its
                        // context id is reset afterwards so a reused object never keeps a previous
                        // context.
                        destination = destination ?? new HallBusiness(contextGuid);
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Status = source.Status;
                        destination.Title = source.Title;
                        destination.MasterGuid = source.MasterGuid;
                        destination.ServerStatus = source.ServerStatus;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        destination.HostRefrenced = source.HostRefrenced;
                        #endregion
                    }
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Same message-based translation to cancellation as in the repository methods,
                    // so mapping failures caused by a closed connection are not logged.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            public Task<List<Hall>> MapListAsync(string contextGuid, IEnumerable<HallBusiness> source, List<Hall> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                // Both list overloads delegate to the shared utility, which reuses this instance's
                // single-item MapAsync for each element.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<HallBusiness>> MapListAsync(string contextGuid, IEnumerable<Hall> source, List<HallBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            }
            #endregion
        }
        #endregion

        #region Properties
        /// <summary>
        /// تعیین کننده دارا بودن فیلد وضعیت
        /// </summary>
        public override bool HasStatus => true;
        /// <summary>
        /// تعیین کننده دارا بودن زمان آخرین ویرایش
        /// </summary>
        public override bool HasModified => true;
        #endregion

        #region Constructors

        /// <summary>
        /// سازنده پیشفرض ذخیره سازی بانک اطلاعاتی برای موجودیت سالن
        /// </summary>
        /// <param name="db">عنصر دسترسی به بانک اطلاعاتی</param>
        public HallPersistenceRepository(ContextHolder db) : base(db)
        {
            
        }


        #endregion
        #region Dispose pattern

        private bool _isDisposed;

        /// <summary>
        /// آزادسازی منابع
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // Makes Dispose idempotent so the base context is released only once.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // Dropping the mapper means MapFromDatabase and MapToDatabase return null after
                // disposal, so the repository must not be used again.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion
        #region Get & Save
        /// <summary>
        /// جستجوی یک مدل در بانک دیتابیس بر اساس عنوان
        /// </summary>
        /// <param name="title">عنوان مدل موردنظر</param>
        /// <param name="token">توکن درخواست لغو</param>
        /// <param name="tranName">نام تراکنشی که این دستور باید در ان انجام شود</param>
        /// <returns>مدل موردنظر در صورت وجود شرایط ، در صورت نبود نال</returns>
        public async Task<HallBusiness> GetAsync(string title, CancellationToken token,
            string tranName)
        {
            var transactionContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var baseContext = (Acc_ModelContext)transactionContext;
            try
            {
                // Title is not shown to be unique; if several halls share it, whichever row the
                // database returns first is used.
                var model = await baseContext.Hall
                    .FirstOrDefaultAsync(q => q.Title == title, token).ConfigureAwait(false);
                if (model == null)
                {
                    return null;
                }
                // ContextGuid is passed through so the resulting business object is bound to this
                // repository's context.
                return await MapFromDatabase.MapAsync(ContextGuid, model, token: token,tranName: tranName).ConfigureAwait(false);

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Provider errors carrying these messages are treated as cancellation, so callers
                // see one exception type whether the user cancelled or the connection was closed
                // under them, and such cases are not logged as errors.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }

            finally
            {
                // Disposes only the context created for this call; with a transaction name the
                // context belongs to the running transaction and is left open for the rest of its
                // commands.
                if (string.IsNullOrEmpty(tranName))
                {
                    await baseContext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// دریافت فهرست مدل های مورد نظر بر اساس فیلتر ارسالی از کاربر
        /// </summary>
        /// <param name="filter">فیلتر دریافتی از کاربر برای اعمال</param>
        /// <param name="token">عنصر لغو عملیات</param>
        /// <param name="tranName">نام تراکنشی که این دستور باید در ان انجام شود</param>
        /// <returns>فهرست مدل های یافت شده</returns>
        public async Task<IEnumerable<HallBusiness>> GetAllAsync(HallFilter filter, CancellationToken token, string tranName)
        {
            var transactionContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var baseContext = (Acc_ModelContext)transactionContext;
            IEnumerable<HallBusiness> result = null;
            try
            {
                // An empty Hall table (or a null DbSet) yields null rather than an empty list, so
                // callers must handle null as "no halls"; this costs an extra round trip before
                // the filtered query runs.
                if (!(baseContext.Hall?.Any() ?? false))
                    return null;

                var query = baseContext.Hall.AsQueryable();
                // A null filter or null Status applies no status restriction; both filters combine
                // with AND when present.
                if (filter?.Status != null)
                    query = query.Where(q => q.Status == filter.Status.Value);
                // A null or empty MasterGuid means "any parent", so Guid.Empty can never be used
                // to select halls without a parent.
                if ((filter?.MasterGuid ?? Guid.Empty) != Guid.Empty)
                    query = query.Where(q => q.MasterGuid == filter.MasterGuid.Value);

                // The query is still unexecuted here; the mapping utility enumerates it, so the
                // database read and any failure from it happen inside this try block.
                result = await MapFromDatabase.MapListAsync(ContextGuid, query, token: token,tranName: tranName).ConfigureAwait(false);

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
                // Only a context obtained without a transaction name is owned here; a named
                // transaction's context is shared with later steps of that transaction and must
                // stay open until the transaction itself ends.
                if (string.IsNullOrEmpty(tranName))
                {
                    await baseContext.DisposeAsync().ConfigureAwait(false);
                }
            }

            return result;
        }

        #endregion

    }
}
