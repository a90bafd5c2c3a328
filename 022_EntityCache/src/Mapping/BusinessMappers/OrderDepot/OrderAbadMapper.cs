using EntityCache.Business.OrderDepot;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
    //----------------------------------------------------------------------------
    /// <summary>
    /// یک شیء از کلاس OrderAbadMapper عرضه مشترک خدمات نگاشت اقلامشی
    /// وب سرویس و جدول داخلی ایجاد می کند
    /// </summary>
    public class OrderAbadMapper:
        IItemAsyncMapper<OrderAbadBusiness, WebOrderAbad>,
        IItemAsyncMapper<OrderAbadBusiness, OrderAbadBusiness>,
        IItemAsyncMapper<WebOrderAbad, OrderAbadBusiness>
    {
        /// <summary>
        /// Static Instance
        /// </summary>
        public static OrderAbadMapper Instance { get; private set; } = new OrderAbadMapper();

        //----------------------------------------------------------------------------
        /// <summary>
        /// یک شیء از موجودیت جدول را به عنوان ورودی بگیرد و یک
        /// شیء از موجودیت رابط را برگرداند
        /// </summary>
        public async Task<WebOrderAbad> MapAsync(string contextGuid, OrderAbadBusiness source, WebOrderAbad destination =null,
            string tranName = "", CancellationToken token = default)
        {
            // Declared async, so unlike the depot mapper an exception here surfaces through the
            // returned task after being logged.
            try
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }

                if (destination is null)
                {
                    destination = new WebOrderAbad();
                }

                // Scalar fields are copied first; the nested detail list below is the only member
                // that is awaited.
                destination.OrderType = source.OrderType;
                destination.DetailGuid = source.DetailGuid;
                destination.RefrencedGuid = source.RefrencedGuid;
                destination.ShapeInfo = source.ShapeInfo;
                // A fresh WebAbad list is passed each time, so the destination's detail list is
                // replaced, never appended to, even when the destination is reused.
                destination.ListAbad = await AbadDetMapper.Instance.MapListAsync(contextGuid,
                                              source?.ListAbad, new List<WebAbad>(), tranName, token);
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            return destination;
        }

        //----------------------------------------------------------------------------
        /// <summary>
        /// مجموعه رکوردهای جدول سفارش ابعاد را گرفته
        /// و به مجموعه داده رکوردهای متناظر وب سرویس
        /// تبدیل کند
        /// </summary>
        public Task<List<WebOrderAbad>> MapListAsync(string contextGuid, IEnumerable<OrderAbadBusiness> source, List<WebOrderAbad> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        //----------------------------------------------------------------------------
        /// <summary>
        /// یک شیء از موجودیت جدول را به عنوان ورودی بگیرد و یک
        /// نسخه از آن را برگرداند
        /// </summary>
        public async Task<OrderAbadBusiness> MapAsync(string contextGuid, OrderAbadBusiness source, OrderAbadBusiness destination =null,
            string tranName = "", CancellationToken token = default)
        {
            // Copy of a cache record including its detail lines, which are mapped into new
            // AbadDetBusiness objects rather than shared.
            try
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }

                if (destination is null)
                {
                    destination = new OrderAbadBusiness(contextGuid);
                }

                // ContextGuid is taken from the argument so the copy and its new detail lines are
                // tied to the caller's context.
                destination.ContextGuid = contextGuid;
                destination.OrderType = source.OrderType;
                destination.DetailGuid = source.DetailGuid;
                destination.RefrencedGuid = source.RefrencedGuid;
                destination.ShapeInfo = source.ShapeInfo;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                // Detail lines are added through AddRangeToDetList onto whatever the destination
                // already holds; with a reused destination the old lines stay alongside the new
                // ones.
                destination.AddRangeToDetList(await AbadDetMapper.Instance.MapListAsync(contextGuid,
                                              source?.ListAbad, new List<AbadDetBusiness>(),
                                              tranName, token));
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            return destination;
        }

        //----------------------------------------------------------------------------
        /// <summary>
        /// مجموعه رکوردهای جدول سفارش ابعاد را گرفته
        /// و به مجموعه داده رکوردهای متناظر
        /// تبدیل کند
        /// </summary>
        public Task<List<OrderAbadBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderAbadBusiness> source, List<OrderAbadBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        //----------------------------------------------------------------------------
        /// <summary>
        /// یک شیء از موجودیت رابط را به عنوان ورودی بگیرد و یک
        /// شیء از موجودیت جدول را برگرداند
        /// </summary>
        public Task<OrderAbadBusiness> MapAsync(string contextGuid, WebOrderAbad source, OrderAbadBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            // This inbound overload copies only the scalar fields and identity; ListAbad on the
            // web object is not mapped, so detail lines are not brought in here.
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new OrderAbadBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.OrderType = source.OrderType;
                destination.DetailGuid = source.DetailGuid;
                destination.RefrencedGuid = source.RefrencedGuid;
                destination.ShapeInfo = source.ShapeInfo;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        //----------------------------------------------------------------------------
        /// <summary>
        /// مجموعه رکوردهای وب سرویس سفارش ابعاد را گرفته
        /// و به مجموعه داده رکوردهای متناظر جدول
        /// تبدیل کند
        /// </summary>
        public Task<List<OrderAbadBusiness>> MapListAsync(string contextGuid, IEnumerable<WebOrderAbad> source, List<OrderAbadBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            // List mapping from web records uses the overload above, so the resulting cache
            // records carry no detail lines from this call.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
