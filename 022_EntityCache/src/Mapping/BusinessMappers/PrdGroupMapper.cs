/*
 * Copies PrdGroup records between the business object and the web object in three directions. Each
 * MapAsync overload copies fields onto the caller's destination or a new object and returns it in
 * a completed Task; a null source gives a null result. A business target is stamped with the
 * contextGuid argument, and the business-to-business copy also carries ChangeStatus. Each
 * MapListAsync overload passes this instance to MapperUtilities.MapListAsync, with the type pair
 * inferred from its parameters.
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

namespace EntityCache.Mapping.BusinessMappers
{
    public class PrdGroupMapper : IItemAsyncMapper<PrdGroupBusiness, WebPrdGroup>
                            , IItemAsyncMapper<PrdGroupBusiness, PrdGroupBusiness>
                            , IItemAsyncMapper<WebPrdGroup, PrdGroupBusiness>
    {

        /// <summary>
        /// The mapper holds no fields, so this one shared instance keeps no state between calls.
        /// The private setter means only the class can replace it.
        /// </summary>
        public static PrdGroupMapper Instance { get; private set; } = new PrdGroupMapper();
        /// <summary>
        /// Copies a business group into the web form. A supplied destination is overwritten in
        /// place and returned as the same object. Web fields not assigned below keep their previous
        /// values.
        /// </summary>
        public Task<WebPrdGroup> MapAsync(string contextGuid, PrdGroupBusiness source
                            , WebPrdGroup destination = null, string tranName = "", CancellationToken token = default)
        {
            // Nothing here is awaited, so an exception from a property access is logged and
            // rethrown synchronously. It does not surface as a faulted Task.
            try
            {


                // A null source returns a completed Task with a null result, even if a destination
                // was passed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new WebPrdGroup();
                }

                destination.Guid=source.Guid;
                destination.Modified=source.Modified;
                destination.Description=source.Description;
                destination.HtmlFull=source.HtmlFull;
                destination.HtmlQuick=source.HtmlQuick;
                destination.Name=source.Name;
                destination.Pic=source.Pic;
                destination.Special=source.Special;
                destination.Status=source.Status;
                destination.TechInfoData=source.TechInfoData;
                // ParentGuid, Level, Code and FullCode are copied as they are stored. No hierarchy
                // value is recomputed here, so the source must already be consistent.
                destination.ParentGuid=source.ParentGuid;
                destination.Level=source.Level;
                destination.Code=source.Code;
                destination.FullCode= source.FullCode;
                destination.ServerStatus=source.ServerStatus;
                destination.DeliveryId= source.DeliveryId;
                destination.DeliveryMessage=source.DeliveryMessage;
                destination.DeliveryShortMessage=source.DeliveryShortMessage;
                destination.HostRefrenced= source.HostRefrenced;
                destination.DeliveryDate= source.DeliveryDate;
                destination.Slug= source.Slug;
                 destination.Type = source.Type;


            }
            catch (Exception exp)
            {
                // Serilog's static logger records the exception with an empty message template.
                // The bare throw preserves the stack trace.
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        public Task<List<WebPrdGroup>> MapListAsync(string contextGuid, IEnumerable<PrdGroupBusiness> source, List<WebPrdGroup> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Type arguments are inferred from the static types of source and destination. This
            // call binds to the business-to-web pair even when destination is null.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


        /// <summary>
        /// Produces a business-to-business copy tied to the contextGuid argument rather than the
        /// source's context.
        /// </summary>
        public Task<PrdGroupBusiness> MapAsync(string contextGuid, PrdGroupBusiness source
                            , PrdGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new PrdGroupBusiness(contextGuid);
                }

                // This is set even when the constructor already received contextGuid. A
                // caller-supplied destination may come from another context, and this line moves
                // it into the requested one.
                destination.ContextGuid = contextGuid;

                destination.Guid=source.Guid;
                destination.Modified=source.Modified;
                destination.Description=source.Description;
                destination.HtmlFull=source.HtmlFull;
                destination.HtmlQuick=source.HtmlQuick;
                destination.Name=source.Name;
                destination.Pic=source.Pic;
                destination.Special=source.Special;
                destination.Status=source.Status;
                destination.TechInfoData=source.TechInfoData;
                destination.ParentGuid=source.ParentGuid;
                destination.Level=source.Level;
                destination.Code=source.Code;
                destination.FullCode= source.FullCode;
                destination.ServerStatus=source.ServerStatus;
                destination.DeliveryId= source.DeliveryId;
                destination.DeliveryMessage=source.DeliveryMessage;
                destination.DeliveryShortMessage=source.DeliveryShortMessage;
                destination.HostRefrenced= source.HostRefrenced;
                destination.DeliveryDate= source.DeliveryDate;
                destination.Slug= source.Slug;
                // ChangeStatus is copied here, between two business objects.
                destination.ChangeStatus = source.ChangeStatus;
                destination.Type = source.Type;


            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        public Task<List<PrdGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdGroupBusiness> source
                            , List<PrdGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Business-to-business list form. The types are inferred as PrdGroupBusiness on both
            // sides.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Copies a web group into a business object. ContextGuid comes from the argument, and
        /// every other field copies under the same name.
        /// </summary>
        public Task<PrdGroupBusiness> MapAsync(string contextGuid, WebPrdGroup source, PrdGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new PrdGroupBusiness(contextGuid);
                }

                // A reused destination is moved into the caller's context here, just as in the
                // business-to-business overload.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.HtmlFull = source.HtmlFull;
                destination.HtmlQuick = source.HtmlQuick;
                destination.Name = source.Name;
                destination.Pic = source.Pic;
                destination.Special = source.Special;
                destination.Status = source.Status;
                destination.TechInfoData = source.TechInfoData;
                destination.ParentGuid = source.ParentGuid;
                destination.Level = source.Level;
                destination.Code = source.Code;
                destination.FullCode = source.FullCode;
                destination.TechInfoData = source.TechInfoData;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.Slug = source.Slug;
                destination.Type = source.Type;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<PrdGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPrdGroup> source, List<PrdGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Web-to-business list form. Inference selects the WebPrdGroup to PrdGroupBusiness
            // pair, and this instance is the item mapper.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
