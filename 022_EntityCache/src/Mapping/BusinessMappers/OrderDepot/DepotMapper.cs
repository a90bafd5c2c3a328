using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
    //----------------------------------------------------------------------------
    /// <summary>
    /// یک شیء از کلاس DepotMapper عرضه مشترک خدمات نگاشت اقلامشی
    /// وب سرویس و جدول داخلی ایجاد می کند
    /// </summary>
    public class DepotMapper:
        IItemAsyncMapper<DepotBusiness, WebDepot>,
        IItemAsyncMapper<DepotBusiness, DepotBusiness>,
        IItemAsyncMapper<WebDepot, DepotBusiness>
    {
        /// <summary>
        /// Static Instance
        /// </summary>
        public static DepotMapper Instance { get; private set; } = new DepotMapper();

        //----------------------------------------------------------------------------
        /// <summary>
        /// یک شیء از موجودیت جدول را به عنوان ورودی بگیرد و 
        /// یک شیء از موجودیت متناظر در وب سرویس را بر گرداند.
        /// </summary>
        /// <param name="source">شیء مجموعه رکوردها که
        /// از جدول داده خوانده شده</param>
        /// <param name="token">برای بازگشت حالت همزمان</param>
        /// <returns>تبدیل همزمان موجودیت جدول به موجودیت وب سرویس</returns>
        public Task<WebDepot> MapAsync(string contextGuid, DepotBusiness source, WebDepot destination = null, string tranName = "",
            CancellationToken token = default)
        {
            // Any exception from the copy is logged with its stack and rethrown unchanged, so
            // callers still see the failure; the task never completes faulted from here, it throws
            // synchronously.
            try
            {
                // A null source yields a completed task holding null rather than an exception, and
                // any destination the caller passed in is ignored.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // When the caller supplies a destination, that same instance is filled and
                // returned, so existing fields not listed below keep their old values.
                if (destination is null)
                {
                    destination = new WebDepot();
                }


                // Every field is copied by plain assignment, so reference-typed values end up
                // shared between source and destination instead of duplicated.
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.Manfi = source.Manfi;
                destination.Description = source.Description;

                // Guid and Modified are carried over as they are, so the web object keeps the
                // identity and change stamp of the cached record.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                // The delivery and server status fields travel with the record so the receiving
                // side can see what has already been sent to the host.
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        //----------------------------------------------------------------------------
        /// <summary>
        /// مجموعه رکوردهای جدول انبار را گرفته
        /// و به مجموعه داده رکوردهای متناظر وب سرویس انبار
        /// تبدیل کند
        /// </summary>
        /// <param name="source">منبع شیء بسته</param>
        /// <param name="destination">مقصد شیء بسته</param>
        /// <param name="token">برای بازگشت حالت همزمان</param>
        /// <returns>تبدیل مجموعه رکوردهای جدول انبار به
        /// مجموعه رکوردهای وب سرویس آن</returns>
        public Task<List<WebDepot>> MapListAsync(string contextGuid, IEnumerable<DepotBusiness> source, List<WebDepot> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            // The loop over items is delegated to the shared list extension with this mapper as
            // the item mapper; the cancellation token is not passed on.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }


        //----------------------------------------------------------------------------
        /// <summary>
        /// یک شیء از موجودیت جدول را به عنوان ورودی بگیرد و یک نسخه از آن را بر گرداند.
        /// </summary>
        /// <param name="contextGuid">شماره متن اجرایی سرور</param>
        /// <param name="source">شیء مجموعه رکوردهایی که از جدول داده خوانده شده</param>
        /// <param name="destination">شیء مجموعه رکوردهایی که نتیجه تبدیل نوشته خواهد شد.</param>
        /// <param name="tranName">نام تراکنشی که این نگاشت در آن رخ می دهد</param>
        /// <param name="token">برای بازگشت حالت همزمان</param>
        public Task<DepotBusiness> MapAsync(string contextGuid, DepotBusiness source, DepotBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            // Copy mapping between two cache objects; the same rules as the web mapping apply for
            // null source and reused destination.
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    // New cache objects are built with the context guid, and it is set again below
                    // so that a reused destination is moved to the caller's context.
                    destination = new DepotBusiness(contextGuid);
                }

                // ContextGuid always comes from the argument, never from the source, so a copy
                // belongs to the context it was made in.
                destination.ContextGuid = contextGuid;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.Manfi = source.Manfi;
                destination.Description = source.Description;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        //----------------------------------------------------------------------------
        /// <summary>
        /// مجموعه رکوردهای جدول انبار را گرفته
        /// و به مجموعه داده رکوردهای متناظر
        /// تبدیل کند
        /// </summary>
        /// <param name="contextGuid">شماره متن اجرایی سرور</param>
        /// <param name="source">منبع شیء بسته</param>
        /// <param name="destination">مقصد شیء بسته</param>
        /// <param name="tranName">نام تراکنشی که این نگاشت در آن رخ می دهد</param>
        /// <param name="token">برای بازگشت حالت همزمان</param>
        /// <returns>تبدیل مجموعه رکوردهای جدول انبار به
        /// مجموعه رکوردهای متناظر آن</returns>
        public Task<List<DepotBusiness>> MapListAsync(string contextGuid, IEnumerable<DepotBusiness> source, List<DepotBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            // Same delegation as the other list overloads; each element goes through the copy
            // overload above.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }


        //----------------------------------------------------------------------------
        /// <summary>
        /// یک شیء از موجودیت وب سرویس را به عنوان ورودی بگیرد و یک شیء از موجودیت متناظر در جدول را بر گرداند.
        /// </summary>
        /// <param name="contextGuid">شماره متن اجرایی سرور</param>
        /// <param name="source">شیء دریافت شده از وب سرویس</param>
        /// <param name="destination">شیء مجموعه رکوردهایی که نتیجه تبدیل نوشته خواهد شد.</param>
        /// <param name="tranName">نام تراکنشی که این نگاشت در آن رخ می دهد</param>
        /// <param name="token">برای بازگشت حالت همزمان</param>
        public Task<DepotBusiness> MapAsync(string contextGuid, WebDepot source, DepotBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            // Inbound mapping from the web object into a cache object, with the same null, reuse
            // and logging rules as the other overloads.
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new DepotBusiness(contextGuid);
                }

                // The web object carries no context, so the argument is the only source of
                // ContextGuid for records received from the service.
                destination.ContextGuid = contextGuid;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.Manfi = source.Manfi;
                destination.Description = source.Description;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        //----------------------------------------------------------------------------
        /// <summary>
        /// مجموعه رکوردهای وب سرویس انبار را گرفته
        /// و به مجموعه داده رکوردهای متناظر جدول انبار
        /// تبدیل کند
        /// </summary>
        /// <param name="contextGuid">شماره متن اجرایی سرور</param>
        /// <param name="source">منبع شیء بسته</param>
        /// <param name="destination">مقصد شیء بسته</param>
        /// <param name="tranName">نام تراکنشی که این نگاشت در آن رخ می دهد</param>
        /// <param name="token">برای بازگشت حالت همزمان</param>
        /// <returns>تبدیل مجموعه رکوردهای وب سرویس انبار به
        /// مجموعه رکوردهای جدول آن</returns>
        public Task<List<DepotBusiness>> MapListAsync(string contextGuid, IEnumerable<WebDepot> source, List<DepotBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            // Each web record becomes a cache record through the inbound overload; the token is
            // not forwarded here either.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
