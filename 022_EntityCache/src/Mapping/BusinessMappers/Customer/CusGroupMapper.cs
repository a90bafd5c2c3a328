/*
 * Copies customer-group members between CusGroupBusiness and WebCusGroup in three directions:
 * business to web, business to business, and web to business. Each MapAsync copies the same
 * fourteen members synchronously and wraps the result in a completed task. Each MapListAsync calls
 * the MapListAsync extension on the source sequence, passing this mapper as the item converter.
 * Business results take the caller's contextGuid. The mapper holds no state, so the one Instance
 * can be shared.
 */
using EntityCache.Business;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace EntityCache.Mapping.BusinessMappers.Customer
{
    public class CusGroupMapper :
    IItemAsyncMapper<CusGroupBusiness, WebCusGroup>,
    IItemAsyncMapper<CusGroupBusiness, CusGroupBusiness>,
    IItemAsyncMapper<WebCusGroup, CusGroupBusiness>
    {
        /// <summary>
        /// Set once at type initialisation; code outside the class cannot replace it.
        /// </summary>
        public static CusGroupMapper Instance { get; private set; } = new CusGroupMapper();
        /// <summary>
        /// Business to web. A supplied WebCusGroup is overwritten member by member and returned;
        /// otherwise a new one is built. contextGuid and tranName are not read here.
        /// </summary>
        public Task<WebCusGroup> MapAsync(string contextGuid, CusGroupBusiness source, WebCusGroup destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed null result and leaves any supplied destination
                // alone. Because this branch returns, the else if below acts like a plain if.
                if (source == null)
                {
                    destination = null; return Task.FromResult(destination);
                }
                else if (destination == null)
                {
                    destination = new WebCusGroup();
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Name = source.Name;
                destination.Special = source.Special;
                destination.Status = source.Status;
                destination.MoeinDefaultGuid = source.MoeinDefaultGuid;
                destination.TafsilGroupGuid = source.TafsilGroupGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
            }
            catch (Exception x)
            {
                // The method is synchronous, so it throws to its caller directly instead of
                // returning a faulted task. After logging, throw; keeps the original stack trace.
                Log.Error(x, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<WebCusGroup>> MapListAsync(string contextGuid, IEnumerable<CusGroupBusiness> source, List<WebCusGroup> destination = null, string tranName = "", CancellationToken token = default)
        {

            // source.MapListAsync is an extension-method call, so a null source is still handed to
            // the extension rather than failing at this line; what happens then is decided inside
            // the extension.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Business to business. If destination is omitted, this overload ties with the
        /// business-to-web one above, so callers must pass a typed destination or go through the
        /// interface.
        /// </summary>
        public Task<CusGroupBusiness> MapAsync(string contextGuid, CusGroupBusiness source, CusGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null; return Task.FromResult(destination);
                }
                else if (destination == null)
                {
                    destination = new CusGroupBusiness(contextGuid);
                }
                // This is set before the other members and also for reused destinations, so a
                // group from context A copied with contextGuid B is bound to B.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Name = source.Name;
                destination.Special = source.Special;
                destination.Status = source.Status;
                destination.MoeinDefaultGuid = source.MoeinDefaultGuid;
                destination.TafsilGroupGuid = source.TafsilGroupGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
            }
            catch (Exception x)
            {
                Log.Error(x, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Same extension call for business-to-business lists. Like the MapAsync pair, this
        /// overload and the business-to-web list overload need a typed destination list to be told
        /// apart.
        /// </summary>
        public Task<List<CusGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<CusGroupBusiness> source, List<CusGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Web to business. The argument is the only source of ContextGuid, since nothing is read
        /// from WebCusGroup for it.
        /// </summary>
        public Task<CusGroupBusiness> MapAsync(string contextGuid, WebCusGroup source, CusGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null; return Task.FromResult(destination);
                }
                else if (destination == null)
                {
                    destination = new CusGroupBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Name = source.Name;
                destination.Special = source.Special;
                destination.Status = source.Status;
                destination.MoeinDefaultGuid = source.MoeinDefaultGuid;
                destination.TafsilGroupGuid = source.TafsilGroupGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
            }
            catch (Exception x)
            {
                Log.Error(x, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<CusGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCusGroup> source, List<CusGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {

            // List form of the web-to-business copy, through the same extension.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
