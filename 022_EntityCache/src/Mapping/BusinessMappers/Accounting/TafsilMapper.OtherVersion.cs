/*
 * Copies tafsil records between TafsilBusiness and WebTafsil in three directions: business to web,
 * business to business, and web to business. Each single-item MapAsync works synchronously: a null
 * source gives null, otherwise a supplied or newly built destination is filled and wrapped in a
 * completed task. Any exception is logged and rethrown. The field lists differ slightly. Only the
 * business-to-web direction writes ClientVerion, and Account is carried in both web-facing
 * directions but not in the business-to-business copy. Each MapListAsync hands its sequence and
 * this mapper to MapperUtilities.MapListAsync.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// The three interface implementations on one class are told apart by the static types of
    /// source and destination.
    /// </summary>
    public class TafsilMapper : IItemAsyncMapper<TafsilBusiness, WebTafsil>,
            IItemAsyncMapper<TafsilBusiness, TafsilBusiness>,
            IItemAsyncMapper<WebTafsil, TafsilBusiness>
    {
        /// <summary>
        /// A shared instance; with no instance fields, reusing it never carries data between
        /// mappings.
        /// </summary>
        public static TafsilMapper Instance { get; private set; } = new TafsilMapper();

        /// <summary>
        /// Business-to-web direction; contextGuid is ignored because the web type has no context
        /// field.
        /// </summary>
        public Task<WebTafsil> MapAsync(string contextGuid, TafsilBusiness source, WebTafsil destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // Returns null for a null source; a destination passed in is left unchanged and
                // not returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Fills the caller's object when one is given, so callers can refresh an existing
                // web record in place.
                destination ??= new WebTafsil();

                destination.Guid = source.Guid;


                destination.Modified = source.Modified;

                destination.Name = source.Name;
                destination.Code = source.Code;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.System = source.System;
                destination.TafsilGroupGuid = source.TafsilGroupGuid;
                destination.HType = source.HType;
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                // SerializedData is copied as it is, without being parsed or rebuilt here.
                destination.SerializedData = source.SerializedData;
                destination.SumAghsat = source.SumAghsat;
                destination.Version = source.Version;
                // Account is copied in this direction and in web to business, but the
                // business-to-business overload below does not set it.
                destination.Account = source.Account;
                destination.IsSpecial = source.IsSpecial;
                // ClientVerion is not read from the source: every business-to-web mapping writes
                // the fixed value 1.
                destination.ClientVerion = 1;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<WebTafsil>> MapListAsync(string contextGuid, IEnumerable<TafsilBusiness> source, List<WebTafsil> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business-to-business copy that binds the result to contextGuid; Account and ClientVerion
        /// are not part of it.
        /// </summary>
        public Task<TafsilBusiness> MapAsync(string contextGuid, TafsilBusiness source, TafsilBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new TafsilBusiness receives the context through its constructor.
                destination ??= new(contextGuid);

                // Reassigning the context also rebinds a destination the caller supplied from
                // another context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;


                destination.Modified = source.Modified;

                destination.Name = source.Name;
                destination.Code = source.Code;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.System = source.System;
                destination.TafsilGroupGuid = source.TafsilGroupGuid;
                destination.HType = source.HType;
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.SerializedData = source.SerializedData;
                destination.SumAghsat = source.SumAghsat;
                destination.Version = source.Version;
                // The copy ends here, so a reused destination keeps whatever Account value it
                // already had.
                destination.IsSpecial = source.IsSpecial;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<TafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilBusiness> source, List<TafsilBusiness> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Web-to-business direction; the context comes from the argument, since the web object
        /// carries none.
        /// </summary>
        public Task<TafsilBusiness> MapAsync(string contextGuid, WebTafsil source, TafsilBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;


                destination.Modified = source.Modified;

                destination.Name = source.Name;
                destination.Code = source.Code;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.System = source.System;
                destination.TafsilGroupGuid = source.TafsilGroupGuid;
                destination.HType = source.HType;
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.SerializedData = source.SerializedData;
                destination.SumAghsat = source.SumAghsat;
                destination.Version = source.Version;
                destination.IsSpecial = source.IsSpecial;
                // Account is assigned last here but is independent of the other fields, so the
                // order has no effect.
                destination.Account = source.Account;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Maps a sequence of web records to business records through the shared helper, passing
        /// this mapper.
        /// </summary>
        public Task<List<TafsilBusiness>> MapListAsync(string contextGuid,
            IEnumerable<WebTafsil> source,
            List<TafsilBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

    }
}
