/*
 * Copies PrdGroup records between the business object and the web object in three directions. Each
 * MapAsync overload fills the caller's destination or a new one field by field and returns it in a
 * completed Task; a null source gives a null result. The success path returns from inside the try
 * block. Business targets also receive the contextGuid argument, and ChangeStatus is carried only
 * by the business-to-business copy. The three MapListAsync overloads, placed at the end of the
 * class, pass this instance to MapperUtilities.MapListAsync as the item mapper.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    public class PrdGroupMapper : IItemAsyncMapper<PrdGroupBusiness, WebPrdGroup>,
        IItemAsyncMapper<PrdGroupBusiness, PrdGroupBusiness>,
        IItemAsyncMapper<WebPrdGroup, PrdGroupBusiness>
    {
        /// <summary>
        /// Copies a business group into the web form. A supplied destination is overwritten in
        /// place and returned as the same instance, so any web field not listed keeps its earlier
        /// value.
        /// </summary>
        public Task<WebPrdGroup> MapAsync(string contextGuid, PrdGroupBusiness source, WebPrdGroup destination = null, string tranName = "", CancellationToken token = default)
        {
            // The method is not async, so an exception from any property access is logged and
            // rethrown synchronously. It is not stored in the returned Task.
            try
            {
                // A null source returns a completed Task with a null result and leaves any passed
                // destination unchanged.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new WebPrdGroup();

                // Every field below is copied under the same name with no conversion.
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
                // ParentGuid, Level, Code and FullCode are copied exactly as stored. Nothing here
                // recomputes Level or FullCode from the parent, so a reused destination takes the
                // source's values even if its parent changes.
                destination.ParentGuid = source.ParentGuid;
                destination.Level = source.Level;
                destination.Code = source.Code;
                destination.FullCode = source.FullCode;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.Slug = source.Slug;
                destination.Type = source.Type;
                destination.ShortName = source.ShortName;
                // The success path returns here, inside the try block. Because the catch block
                // always rethrows, no return is needed after it.
                return Task.FromResult(destination);
            }
            catch (Exception ee)
            {
                // Serilog's static logger records the exception with an empty message template.
                // The bare throw keeps the original stack trace.
                Log.Error(ee, "");
                throw;
            }
        }
        /// <summary>
        /// The class declares no fields, so this single instance carries no state between calls.
        /// The private setter restricts replacement to the class itself.
        /// </summary>
        public static PrdGroupMapper Instance { get; private set; } = new PrdGroupMapper();
        /// <summary>
        /// Produces a business-to-business copy in the caller's context. This is the only direction
        /// that also copies ChangeStatus.
        /// </summary>
        public Task<PrdGroupBusiness> MapAsync(string contextGuid, PrdGroupBusiness source, PrdGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new PrdGroupBusiness(contextGuid);

                // This is set even though a new object already got contextGuid from its
                // constructor. A caller-supplied destination may belong to another context, and
                // after this line it carries the argument's value.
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
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.Slug = source.Slug;
                // ChangeStatus exists on the business type and is copied here between two business
                // objects.
                destination.ChangeStatus = source.ChangeStatus;
                destination.Type = source.Type;
                destination.ShortName = source.ShortName;
                return Task.FromResult(destination);
            }
            catch (Exception ee)
            {
                Log.Error(ee, "");
                throw;
            }
        }

        /// <summary>
        /// Copies a web group into a business object, with ContextGuid taken from the argument. All
        /// other fields copy by the same name.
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
                    destination = new PrdGroupBusiness(contextGuid);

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
                destination.ShortName = source.ShortName;
                return Task.FromResult(destination);
            }
            catch (Exception ee)
            {
                Log.Error(ee, "");
                throw;
            }
        }
        public Task<List<PrdGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPrdGroup> source, List<PrdGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Web-to-business list form. The explicit type arguments select WebPrdGroup to
            // PrdGroupBusiness, and this instance is the item mapper.
            return MapperUtilities.MapListAsync<WebPrdGroup, PrdGroupBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<PrdGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdGroupBusiness> source, List<PrdGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Business-to-business list form, with PrdGroupBusiness on both sides.
            return MapperUtilities.MapListAsync<PrdGroupBusiness, PrdGroupBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<WebPrdGroup>> MapListAsync(string contextGuid, IEnumerable<PrdGroupBusiness> source, List<WebPrdGroup> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Business-to-web list form. MapperUtilities receives this instance as the item mapper
            // for the PrdGroupBusiness to WebPrdGroup pair.
            return MapperUtilities.MapListAsync<PrdGroupBusiness, WebPrdGroup>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
