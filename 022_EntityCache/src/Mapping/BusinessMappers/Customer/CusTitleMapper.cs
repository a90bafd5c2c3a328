/*
 * Converts customer titles between CusTitleBusiness and WebCusTitle in three directions: business
 * to web, business to business, and web to business. Each MapAsync copies the same ten members,
 * including the delivery and server status fields, synchronously and returns a completed task.
 * Each MapListAsync calls the MapListAsync extension on the source sequence with this mapper as
 * the item converter. Only business results are tied to the caller's contextGuid. The stateless
 * class is used through its shared Instance.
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
    public class CusTitleMapper :
    IItemAsyncMapper<CusTitleBusiness, WebCusTitle>,
    IItemAsyncMapper<CusTitleBusiness, CusTitleBusiness>,
    IItemAsyncMapper<WebCusTitle, CusTitleBusiness>
    {
        /// <summary>
        /// Created at type initialisation and fixed by the private setter; with no instance fields,
        /// one object can serve all callers.
        /// </summary>
        public static CusTitleMapper Instance { get; private set; } = new CusTitleMapper();
        /// <summary>
        /// Business to web. A supplied WebCusTitle is overwritten and returned; otherwise a new one
        /// is made. Members not copied below keep their earlier values.
        /// </summary>
        public Task<WebCusTitle> MapAsync(string contextGuid, CusTitleBusiness source, WebCusTitle destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed null result and leaves a supplied destination
                // untouched. The return makes the else if below behave as a plain if.
                if (source == null)
                {
                    destination = null; return Task.FromResult(destination);
                }
                else if (destination == null)
                {
                    destination = new WebCusTitle();
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
            }
            catch (Exception x)
            {
                // The method is synchronous, so the caller sees the exception at the call itself;
                // throw; keeps its stack trace after logging.
                Log.Error(x, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<WebCusTitle>> MapListAsync(string contextGuid, IEnumerable<CusTitleBusiness> source, List<WebCusTitle> destination = null, string tranName = "", CancellationToken token = default)
        {

            // Extension-method call on the sequence. A null source reaches the extension rather
            // than failing here, and the list rules are set there.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Business to business. Omitting destination ties this overload with the business-to-web
        /// one, so a typed destination or the interface is needed to call it.
        /// </summary>
        public Task<CusTitleBusiness> MapAsync(string contextGuid, CusTitleBusiness source, CusTitleBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null; return Task.FromResult(destination);
                }
                else if (destination == null)
                {
                    destination = new CusTitleBusiness(contextGuid);
                }
                // Assigned before copying and also for a reused destination, so a title from
                // context A copied with contextGuid B is bound to B.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Status = source.Status;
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
        /// Web to business; nothing is read from WebCusTitle for the context, so the argument alone
        /// sets ContextGuid.
        /// </summary>
        public Task<CusTitleBusiness> MapAsync(string contextGuid, WebCusTitle source, CusTitleBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null; return Task.FromResult(destination);
                }
                else if (destination == null)
                {
                    destination = new CusTitleBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Status = source.Status;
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
        /// Web-source list form, selected by the element type of source.
        /// </summary>
        public Task<List<CusTitleBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCusTitle> source, List<CusTitleBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {

            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business-source list form. It shares its source type with the business-to-web list
        /// overload, so callers must supply a typed destination list to reach it.
        /// </summary>
        public Task<List<CusTitleBusiness>> MapListAsync(string contextGuid, IEnumerable<CusTitleBusiness> source, List<CusTitleBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

    }

}
