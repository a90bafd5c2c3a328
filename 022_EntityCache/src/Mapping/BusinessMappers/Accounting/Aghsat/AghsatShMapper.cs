/*
 * Converts a person's instalment records between AghsatShBusiness and WebAghsatShakhsi, and copies
 * one business object onto another. Each overload returns a null result for a null source, fills a
 * passed destination or creates one, and logs then rethrows any exception. The copy runs
 * synchronously and the result is wrapped in a completed Task. The two web mappings move the same
 * field set. The business copy also carries St, DateUtc, FullName and MetaData. Each list form
 * hands this mapper to a MapListAsync extension, which sends every item through the overload that
 * matches its types.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Aghsat;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Aghsat
{
    /// <summary>
    /// Converts a person's instalments (AghsatShBusiness) to and from the transfer entity
    /// WebAghsatShakhsi, and copies one business object onto another; on the pattern of
    /// AghsatMMapper for the instalment groups.
    /// </summary>
    public class AghsatShMapper :
        IItemAsyncMapper<AghsatShBusiness, WebAghsatShakhsi>,
        IItemAsyncMapper<AghsatShBusiness, AghsatShBusiness>,
        IItemAsyncMapper<WebAghsatShakhsi, AghsatShBusiness>
    {
        /// <summary>
        /// The mapper keeps no fields, so one shared instance serves every caller.
        /// </summary>
        public static AghsatShMapper Instance { get; private set; } = new AghsatShMapper();

        /// <summary>
        /// Transfer entity to business object; the destination moves to the caller's context.
        /// </summary>
        public Task<AghsatShBusiness> MapAsync(string contextGuid, WebAghsatShakhsi source, AghsatShBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // Exceptions are logged and rethrown, so callers never receive a half-filled object as
            // a successful result.
            try
            {
                if (source == null)
                    return Task.FromResult<AghsatShBusiness>(null);

                // A passed destination is changed in place and returned. Fields that this copy
                // leaves out, such as St, DateUtc, FullName and MetaData, keep their earlier
                // values.
                if (destination == null)
                    destination = new AghsatShBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ID2 = source.ID2;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.Description = source.Description;
                destination.DateSarResid = source.DateSarResid;
                destination.DateM = source.DateM;
                destination.UserGuid = source.UserGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.Price = source.Price;
                destination.Source = source.Source;
                // ServerStatus and the delivery fields are taken from the web entity as sent.
                // CashierMapper's web mapping instead forces Delivered.
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            // The return sits after the try, so the task that callers await is already complete
            // when they get it.
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-business copy, including the display and metadata fields.
        /// </summary>
        public Task<AghsatShBusiness> MapAsync(string contextGuid, AghsatShBusiness source, AghsatShBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return Task.FromResult<AghsatShBusiness>(null);

                // A new object is created in the caller's context, not the source's. ContextGuid
                // is then set on a reused destination as well, so both come out in the same
                // context.
                if (destination == null)
                    destination = new AghsatShBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                // St is copied only in this business-to-business overload; neither web mapping
                // carries it.
                destination.St = source.St;
                destination.ID2 = source.ID2;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.Description = source.Description;
                destination.DateSarResid = source.DateSarResid;
                destination.DateM = source.DateM;
                // DateUtc, FullName and MetaData likewise travel only between business objects, so
                // a round trip through the web entity loses them.
                destination.DateUtc = source.DateUtc;
                destination.UserGuid = source.UserGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.Price = source.Price;
                destination.FullName = source.FullName;
                destination.MetaData = source.MetaData;
                destination.Source = source.Source;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business object to transfer entity.
        /// </summary>
        public Task<WebAghsatShakhsi> MapAsync(string contextGuid, AghsatShBusiness source, WebAghsatShakhsi destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return Task.FromResult<WebAghsatShakhsi>(null);

                // The web entity is created with no context, and ContextGuid is not written to it.
                if (destination == null)
                    destination = new WebAghsatShakhsi();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ID2 = source.ID2;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.Description = source.Description;
                destination.DateSarResid = source.DateSarResid;
                destination.DateM = source.DateM;
                destination.UserGuid = source.UserGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.Price = source.Price;
                destination.Source = source.Source;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// The extension receives this mapper and the caller's context. Each element type picks the
        /// matching MapAsync overload above, so a null item follows that overload's null rule.
        /// </summary>
        public Task<List<AghsatShBusiness>> MapListAsync(string contextGuid, IEnumerable<WebAghsatShakhsi> source, List<AghsatShBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
            source.MapListAsync(contextGuid, this, destination, tranName);

        public Task<List<AghsatShBusiness>> MapListAsync(string contextGuid, IEnumerable<AghsatShBusiness> source, List<AghsatShBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
            source.MapListAsync(contextGuid, this, destination, tranName);

        public Task<List<WebAghsatShakhsi>> MapListAsync(string contextGuid, IEnumerable<AghsatShBusiness> source, List<WebAghsatShakhsi> destination = null, string tranName = "", CancellationToken token = default) =>
            source.MapListAsync(contextGuid, this, destination, tranName);
    }
}
