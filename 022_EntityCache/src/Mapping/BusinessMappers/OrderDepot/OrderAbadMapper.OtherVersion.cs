/*
 * Converts order-dimension records between the business type OrderAbadBusiness and the web type
 * WebOrderAbad, and copies one business record into another. Each single-item MapAsync returns
 * null for a null source. Otherwise it fills the destination it is given, or a new one, field by
 * field. The two mappings that start from a business record pass their ListAbad details to
 * AbadDetMapper.Instance. The MapListAsync overloads hand whole collections to
 * MapperUtilities.MapListAsync, passing this mapper as the per-item mapper.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Mapping;
using EntityCache.Business.OrderDepot;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
    public class OrderAbadMapper : IItemAsyncMapper<OrderAbadBusiness, WebOrderAbad>, IItemAsyncMapper<OrderAbadBusiness, OrderAbadBusiness>, IItemAsyncMapper<WebOrderAbad, OrderAbadBusiness>
    {
        /// <summary>
        /// Fills a web record from a business record. A destination supplied by the caller is
        /// overwritten in place rather than copied.
        /// </summary>
        public async Task<WebOrderAbad> MapAsync(string contextGuid, OrderAbadBusiness source, WebOrderAbad destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = new WebOrderAbad();
                }

                destination.OrderType = source.OrderType;
                destination.DetailGuid = source.DetailGuid;
                destination.RefrencedGuid = source.RefrencedGuid;
                destination.ShapeInfo = source.ShapeInfo;
                // The details are mapped into a new List<WebAbad>, so this list replaces any
                // ListAbad the destination already had and nothing is merged into it.
                destination.ListAbad = await AbadDetMapper.Instance.MapListAsync(contextGuid, source?.ListAbad, new List<WebAbad>(), tranName, token);
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;


                return destination;
            }
            catch (Exception exc)
            {
                // The error is logged with an empty message template and rethrown with throw, so
                // callers still receive the original exception and stack trace.
                Serilog.Log.Error(exc, "");

                throw;
            }
        }
        /// <summary>
        /// Hands the collection to MapperUtilities together with this mapper, which supplies the
        /// per-item MapAsync overloads.
        /// </summary>
        public Task<List<WebOrderAbad>> MapListAsync(string contextGuid, IEnumerable<OrderAbadBusiness> source, List<WebOrderAbad> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

        public async Task<OrderAbadBusiness> MapAsync(string contextGuid, OrderAbadBusiness source, OrderAbadBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    // Even when the caller supplies a destination, ContextGuid is assigned below,
                    // so a reused object is moved to the current context too.
                    destination = new OrderAbadBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.OrderType = source.OrderType;
                destination.DetailGuid = source.DetailGuid;
                destination.RefrencedGuid = source.RefrencedGuid;
                destination.ShapeInfo = source.ShapeInfo;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Unlike the web mapping, the details are passed to AddRangeToDetList rather than
                // assigned as a list. This step runs last, after the header fields are set.
                destination.AddRangeToDetList(await AbadDetMapper.Instance.MapListAsync(contextGuid, source?.ListAbad, new List<AbadDetBusiness>(), tranName, token));


                return destination;
            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");

                throw;
            }
        }

        public Task<List<OrderAbadBusiness>> MapListAsync(string contextGuid, IEnumerable<OrderAbadBusiness> source, List<OrderAbadBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

        /// <summary>
        /// Runs synchronously and wraps its result in Task.FromResult. Any exception is therefore
        /// thrown straight to the caller rather than returned as a faulted task. Only the header
        /// fields listed below are copied; no detail list is built in this direction.
        /// </summary>
        public Task<OrderAbadBusiness> MapAsync(string contextGuid, WebOrderAbad source, OrderAbadBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new OrderAbadBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.OrderType = source.OrderType;
                destination.DetailGuid = source.DetailGuid;
                destination.RefrencedGuid = source.RefrencedGuid;
                destination.ShapeInfo = source.ShapeInfo;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;


                return Task.FromResult(destination);
            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");

                throw;
            }
        }
        public Task<List<OrderAbadBusiness>> MapListAsync(string contextGuid, IEnumerable<WebOrderAbad> source, List<OrderAbadBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

        /// <summary>
        /// The class declares no instance fields, so this one shared instance keeps no per-call
        /// state between mappings.
        /// </summary>
        public static OrderAbadMapper Instance { get; private set; } = new OrderAbadMapper();
    }
}
