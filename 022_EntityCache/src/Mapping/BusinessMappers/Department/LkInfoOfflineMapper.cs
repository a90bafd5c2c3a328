/*
 * Copies offline lock data between the business type and the web transfer type in three
 * directions: business to business, web to business and business to web. Each single-item MapAsync
 * fills the given destination or a new one and returns null for a null source. Each also logs and
 * rethrows failures, and completes synchronously through Task.FromResult. The list overloads pass
 * the matching single-item mapper to MapperUtilities.MapListAsync. The shared Instance is the
 * mapper the cache repository exposes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Department;
using PacketParser.Mapping;
using EntityCache.Business.Department;

namespace EntityCache.Mapping.BusinessMappers.Department
{
    public class LkInfoOfflineMapper:IItemAsyncMapper<LkInfoOffLineBusiness,LkInfoOffLineBusiness>
        ,IItemAsyncMapper<WebLkInfoOffline, LkInfoOffLineBusiness>
        ,IItemAsyncMapper<LkInfoOffLineBusiness, WebLkInfoOffline>
    {
        public LkInfoOfflineMapper()
        {
        }

        /// <summary>
        /// The class holds no fields, so this single shared instance can serve every caller.
        /// </summary>
        public static LkInfoOfflineMapper Instance { get; private set; } = new LkInfoOfflineMapper();



        public Task<LkInfoOffLineBusiness> MapAsync(string contextGuid, LkInfoOffLineBusiness source, LkInfoOffLineBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields null even when a destination was passed in, and that
                // destination is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // contextGuid is used only when a new object is built; ContextGuid is then
                // overwritten from the source just below.
                if (destination == null)
                    destination = new LkInfoOffLineBusiness(contextGuid);

                // Copies all fifteen properties. Image is an array, so source and destination end
                // up sharing the same bytes; replacing one side's array later does not affect the
                // other, but writing into it does.
                destination.CashierGuid = source.CashierGuid;
                destination.Image = source.Image;
                destination.ContextGuid = source.ContextGuid;
                destination.Description = source.Description;
                destination.DateTime = source.DateTime;
                destination.LkSerial = source.LkSerial;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;

            }
            catch (Exception ex)
            {
                // Logged here and rethrown, so the caller still receives the original exception.
                Serilog.Log.Error(ex,"");
                throw;
            }
            return Task.FromResult(destination);
        }





        public Task<WebLkInfoOffline> MapAsync(string contextGuid, LkInfoOffLineBusiness source, WebLkInfoOffline destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new WebLkInfoOffline();

                // Copies the same values except ContextGuid, which this method never sets on
                // WebLkInfoOffline; the contextGuid argument is not read here.
                destination.CashierGuid = source.CashierGuid;
                destination.Image = source.Image;
                destination.Description = source.Description;
                destination.DateTime = source.DateTime;
                destination.LkSerial = source.LkSerial;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
            return Task.FromResult(destination);
        }



        public Task<LkInfoOffLineBusiness> MapAsync(string contextGuid, WebLkInfoOffline source, LkInfoOffLineBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new LkInfoOffLineBusiness(contextGuid);

                // Modified and Status are not copied in this direction, so a new destination keeps
                // their defaults and a supplied one keeps its own values; ContextGuid is set only
                // through the constructor when a new object is made.
                destination.CashierGuid = source.CashierGuid;
                destination.Image = source.Image;
                destination.Description = source.Description;
                destination.DateTime = source.DateTime;
                destination.LkSerial = source.LkSerial;
                destination.Guid = source.Guid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
            return Task.FromResult(destination);
        }



        /// <summary>
        /// The cast picks the business-to-business MapAsync out of the three interface
        /// implementations; 20 is passed through to MapperUtilities unchanged, as in the two
        /// overloads below.
        /// </summary>
        public Task<List<LkInfoOffLineBusiness>> MapListAsync(string contextGuid, IEnumerable<LkInfoOffLineBusiness> source, List<LkInfoOffLineBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync(source, contextGuid, this as IItemAsyncMapper<LkInfoOffLineBusiness, LkInfoOffLineBusiness>,
                destination, tranName, 20);

        /// <summary>
        /// The cast selects the business-to-web item mapper for each element.
        /// </summary>
        public Task<List<WebLkInfoOffline>> MapListAsync(string contextGuid, IEnumerable<LkInfoOffLineBusiness> source, List<WebLkInfoOffline> destination = null, string tranName = "", CancellationToken token = default) =>
                MapperUtilities.MapListAsync(source, contextGuid, this as IItemAsyncMapper<LkInfoOffLineBusiness, WebLkInfoOffline>,
                destination, tranName, 20);

        /// <summary>
        /// The cast selects the web-to-business item mapper, so list results also lack Modified and
        /// Status.
        /// </summary>
        public Task<List<LkInfoOffLineBusiness>> MapListAsync(string contextGuid, IEnumerable<WebLkInfoOffline> source, List<LkInfoOffLineBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
                    MapperUtilities.MapListAsync(source, contextGuid, this as IItemAsyncMapper<WebLkInfoOffline, LkInfoOffLineBusiness>,
                    destination, tranName, 20);
    }
}
