/*
 * Converts tafsil group records between TafsilGroupBusiness and WebTafsilGroup in three
 * directions: business to web, business to business, and web to business. The two directions that
 * start from a business object are async, because the moein guid has to be fetched through
 * GetMoeinGuidAsync with the caller's token and tranName. The web-to-business direction reads
 * MoeinGuid straight from the web object and returns a completed task. All three copy a fixed
 * field list, rebuild MetaData holding only its Level, and log and rethrow failures. The list
 * methods pass sequences to MapperUtilities.MapListAsync along with this mapper.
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
    /// One class serves three mapping directions; the static types of source and destination choose
    /// the overload.
    /// </summary>
    public class TafsilGroupMapper : IItemAsyncMapper<TafsilGroupBusiness, WebTafsilGroup>,
            IItemAsyncMapper<TafsilGroupBusiness, TafsilGroupBusiness>,
            IItemAsyncMapper<WebTafsilGroup, TafsilGroupBusiness>
    {
        /// <summary>
        /// A single stateless instance shared by all callers; the class has no fields besides this
        /// static property.
        /// </summary>
        public static TafsilGroupMapper Instance { get; private set; } = new TafsilGroupMapper();

        /// <summary>
        /// Business-to-web mapping; it is async because the moein guid is obtained by awaiting the
        /// source rather than reading a property.
        /// </summary>
        public async Task<WebTafsilGroup> MapAsync(string contextGuid, TafsilGroupBusiness source, WebTafsilGroup destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source returns null, and a supplied destination is neither changed nor
                // returned.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // Without a destination a fresh WebTafsilGroup is created; otherwise the given one
                // is filled in place.
                destination ??= new WebTafsilGroup();

                destination.Guid = source.Guid;


                destination.Modified = source.Modified;

                destination.Name = source.Name;
                destination.Tbl = source.Tbl;
                destination.Description = source.Description;
                destination.CodeMin = source.CodeMin;
                destination.CodeMax = source.CodeMax;
                destination.Status = source.Status;
                // The moein guid is resolved through the business object inside the caller's
                // transaction name and token, so this awaited call is the only step that can pause
                // or be cancelled; an exception from it is logged and rethrown by the catch below.
                destination.MoeinGuid = await source.GetMoeinGuidAsync(token: token, tranName: tranName);
                destination.MoeinSellGuid = source.MoeinSellGuid;
                destination.MoeinBuyGuid = source.MoeinBuyGuid;
                destination.MoeinBackSellGuid = source.MoeinBackSellGuid;
                destination.MoeinBackBuyGuid = source.MoeinBackBuyGuid;
                destination.MoeinReceptionGuid = source.MoeinReceptionGuid;
                destination.MoeinPardakhtGuid = source.MoeinPardakhtGuid;
                destination.MoeinAmaniMaNazdDigaranGuid = source.MoeinAmaniMaNazdDigaranGuid;
                destination.MoeinAmaniDigaranNazdMaGuid = source.MoeinAmaniDigaranNazdMaGuid;
                destination.Checked = source.Checked;
                destination.Id = source.Id;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.BazaryabDefaultGuid = source.BazaryabDefaultGuid;
                destination.Type = source.Type;

                // When the source has no metadata the destination's MetaData is left as it was, so
                // a reused destination keeps its old metadata.
                if (source.MetaData != null)
                {
                    // A new metadata object is built each time and only Level is carried over, so
                    // the destination never shares the source's metadata instance.
                    destination.MetaData = new TafsilGroupMetaData()
                    {

                        Level = source.MetaData.Level,

                    };
                }
            }
            catch (Exception ex)
            {
                // In this async method the rethrown exception surfaces through the returned task
                // rather than at the call.
                Serilog.Log.Error(ex, "");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// Maps a sequence of business groups to web groups by passing this mapper to the shared
        /// list helper; the token is not passed along.
        /// </summary>
        public Task<List<WebTafsilGroup>> MapListAsync(string contextGuid, IEnumerable<TafsilGroupBusiness> source, List<WebTafsilGroup> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business-to-business copy; it is the only overload that also carries IsChecked and
        /// ChangeStatus.
        /// </summary>
        public async Task<TafsilGroupBusiness> MapAsync(string contextGuid, TafsilGroupBusiness source, TafsilGroupBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // The target-typed new builds a TafsilGroupBusiness bound to contextGuid when the
                // caller gives no destination.
                destination ??= new(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;


                destination.Modified = source.Modified;

                destination.Name = source.Name;
                destination.Tbl = source.Tbl;
                destination.Description = source.Description;
                destination.CodeMin = source.CodeMin;
                destination.CodeMax = source.CodeMax;
                destination.Status = source.Status;
                // The moein guid is fetched asynchronously from the source and stored on the
                // destination through SetMoeinGuid, not by assigning a property.
                destination.SetMoeinGuid(await source.GetMoeinGuidAsync(token: token, tranName: tranName));
                destination.MoeinSellGuid = source.MoeinSellGuid;
                destination.MoeinBuyGuid = source.MoeinBuyGuid;
                destination.MoeinBackSellGuid = source.MoeinBackSellGuid;
                destination.MoeinBackBuyGuid = source.MoeinBackBuyGuid;
                destination.MoeinReceptionGuid = source.MoeinReceptionGuid;
                destination.MoeinPardakhtGuid = source.MoeinPardakhtGuid;
                destination.MoeinAmaniMaNazdDigaranGuid = source.MoeinAmaniMaNazdDigaranGuid;
                destination.MoeinAmaniDigaranNazdMaGuid = source.MoeinAmaniDigaranNazdMaGuid;
                destination.Checked = source.Checked;
                // IsChecked is copied besides Checked only in this overload; the web-facing
                // overloads map Checked alone.
                destination.IsChecked = source.IsChecked;
                destination.Id = source.Id;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                // ChangeStatus likewise appears only in the business-to-business copy.
                destination.ChangeStatus = source.ChangeStatus;
                destination.BazaryabDefaultGuid = source.BazaryabDefaultGuid;
                destination.Type = source.Type;

                if (source.MetaData != null)
                {
                    destination.MetaData = new TafsilGroupMetaData()
                    {

                        Level = source.MetaData.Level,

                    };
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return destination;
        }

        public Task<List<TafsilGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilGroupBusiness> source, List<TafsilGroupBusiness> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Web-to-business overload; it is not async because the web object already holds MoeinGuid
        /// as plain data, so the result is a completed task and exceptions are thrown directly at
        /// the call.
        /// </summary>
        public Task<TafsilGroupBusiness> MapAsync(string contextGuid, WebTafsilGroup source, TafsilGroupBusiness destination = null,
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
                destination.Tbl = source.Tbl;
                destination.Description = source.Description;
                destination.CodeMin = source.CodeMin;
                destination.CodeMax = source.CodeMax;
                destination.Status = source.Status;

                // The web value goes through SetMoeinGuid, as in the business copy, so both paths
                // set the moein guid the same way.
                destination.SetMoeinGuid(source.MoeinGuid);
                destination.MoeinSellGuid = source.MoeinSellGuid;
                destination.MoeinBuyGuid = source.MoeinBuyGuid;
                destination.MoeinBackSellGuid = source.MoeinBackSellGuid;
                destination.MoeinBackBuyGuid = source.MoeinBackBuyGuid;
                destination.MoeinReceptionGuid = source.MoeinReceptionGuid;
                destination.MoeinPardakhtGuid = source.MoeinPardakhtGuid;
                destination.MoeinAmaniMaNazdDigaranGuid = source.MoeinAmaniMaNazdDigaranGuid;
                destination.MoeinAmaniDigaranNazdMaGuid = source.MoeinAmaniDigaranNazdMaGuid;
                destination.Checked = source.Checked;
                destination.Id = source.Id;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.BazaryabDefaultGuid = source.BazaryabDefaultGuid;
                destination.Type = source.Type;

                // Only Level is rebuilt into new metadata; a null source MetaData leaves the
                // destination's existing value in place.
                if (source.MetaData != null)
                {
                    destination.MetaData = new TafsilGroupMetaData()
                    {

                        Level = source.MetaData.Level,

                    };
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Converts web groups into business groups through the shared helper and this mapper.
        /// </summary>
        public Task<List<TafsilGroupBusiness>> MapListAsync(string contextGuid,
            IEnumerable<WebTafsilGroup> source,
            List<TafsilGroupBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

    }
}
