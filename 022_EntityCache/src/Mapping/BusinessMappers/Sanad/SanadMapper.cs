/*
 * Converts accounting documents between three shapes: the cached SanadBusiness, the WebSanad
 * transfer object and the SanadReportBusiness report row. Four MapAsync overloads each copy header
 * fields onto a supplied or new destination. Detail rows go through SanadDetMapper.Instance, so
 * each line follows that mapper's rules. Each MapListAsync overload forwards to MapperUtilities
 * with this instance and typed source and destination lists. Every MapAsync logs a failure with
 * Serilog and rethrows it, so the returned task faults with the original exception.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Sanad
{
    public class SanadMapper :IItemAsyncMapper<SanadBusiness, WebSanad>,
        IItemAsyncMapper<SanadBusiness, SanadBusiness>,
        IItemAsyncMapper<WebSanad, SanadBusiness>,IItemAsyncMapper<SanadBusiness,SanadReportBusiness>
    {
        /// <summary>
        /// One shared instance; the class keeps no state between calls.
        /// </summary>
        public static SanadMapper Instance { private set; get; } = new SanadMapper();
        /// <summary>
        /// Builds a WebSanad from a SanadBusiness. The three overloads that take a SanadBusiness
        /// source differ only in destination type, so a call that omits destination cannot be
        /// resolved between them. Callers must pass a typed destination or call through the
        /// interface.
        /// </summary>
        public async Task<WebSanad> MapAsync(string contextGuid, SanadBusiness source,
            WebSanad destination = null,string tranName="", CancellationToken token = default)
        {
            try
            {
                // A null source returns null and leaves a supplied destination as it was.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = new WebSanad();
                }
                destination.Guid = source.Guid;
                destination.Description = source.Description;
                // Status is always set to true, and Modified is set to the local time of mapping
                // instead of being copied from the source.
                destination.Status = true;
                destination.DateM = source.DateM;
                destination.SanadSt = source.SanadSt;
                destination.Modified = DateTime.Now;
                // The number is fetched from the source with the token and transaction name rather
                // than read as a property, and it is written through SetSanadNo.
                destination.SetSanadNo(await source.GetSanadNoAsync(token, tranName));
                destination.UserGuid = source.UserGuid;
                destination.ChangeStatus = source.ChangeStatus;
                destination.SanadType = source.SanadType;
                // Details are mapped into a fresh list that is assigned to Lst, so rows already on
                // a supplied destination are replaced.
                destination.Lst = await SanadDetMapper.Instance.MapListAsync(contextGuid
                    , source.ListSanad_Det, new List<WebSanad_Det>(), tranName, token);
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.StatusId = source.StatusId;
                destination.IsTemp = source.IsTemp;
                destination.MetaData = source.MetaData;
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Maps a sequence of SanadBusiness into WebSanad objects, one item at a time, through the
        /// overload above.
        /// </summary>
        public Task<List<WebSanad>> MapListAsync(string contextGuid
            , IEnumerable<SanadBusiness> source, List<WebSanad> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Copies one SanadBusiness onto another. A new destination receives the source's
        /// OldSanadNumber through its constructor; a supplied destination does not get that value
        /// from this method.
        /// </summary>
        public async Task<SanadBusiness> MapAsync(string contextGuid, SanadBusiness source, SanadBusiness destination = null,string tranName="", CancellationToken token = default)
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
                    destination = new SanadBusiness(contextGuid, source.OldSanadNumber);
                }
                destination.ContextGuid = contextGuid;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.UserGuid = source.UserGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Id = source.Id;
                destination.ChangeStatus = source.ChangeStatus;
                destination.SanadType = source.SanadType;
                // Details are added only when the source has at least one. With a null or empty
                // list the call is skipped, so a supplied destination keeps whatever details it
                // already held.
                if (source.ListSanad_Det?.Any() == true)
                {

                    await destination.AddRangeToListSanadAsync(await SanadDetMapper.Instance.MapListAsync(contextGuid,
                        source.ListSanad_Det, new List<Sanad_DetBusiness>(), tranName, token), EnSystem.Undefined);
                }
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.StatusId = source.StatusId;
                destination.IsTemp = source.IsTemp;
                destination.MetaData = source.MetaData;
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public Task<List<SanadBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadBusiness> source, List<SanadBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Builds a SanadBusiness from a WebSanad. Unlike the SanadBusiness overload, it copies no
        /// Id, IsTemp or MetaData, so a new destination keeps its defaults for those and a supplied
        /// one keeps its own values.
        /// </summary>
        public async Task<SanadBusiness>
            MapAsync(string contextGuid, WebSanad source, SanadBusiness destination = null,string tranName="", CancellationToken token = default)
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
                    destination = new SanadBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.UserGuid = source.UserGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ChangeStatus = source.ChangeStatus;
                destination.SanadType = source.SanadType;
                // Here the detail step has no emptiness check: source.Lst is always handed to
                // SanadDetMapper, and the result goes to AddRangeToListSanadAsync with
                // EnSystem.Undefined.
                await destination.AddRangeToListSanadAsync(await SanadDetMapper.Instance.MapListAsync(contextGuid,
                 source.Lst, new List<Sanad_DetBusiness>(), tranName, token), EnSystem.Undefined);
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.StatusId = source.StatusId;
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<SanadBusiness>> MapListAsync(string contextGuid, IEnumerable<WebSanad> source, List<SanadBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Builds a report row from a SanadBusiness, made of the header fields plus DateSh, which
        /// is derived from DateM by MiladiToShamsi, and a debit total.
        /// </summary>
        public async Task<SanadReportBusiness> MapAsync(string contextGuid, SanadBusiness source, SanadReportBusiness destination = null,string tranName="", CancellationToken token = default)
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
                    destination = new SanadReportBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.DateM = source.DateM;
                destination.DateSh=source.DateM.MiladiToShamsi();
                destination.Description = source.Description;
                destination.SanadNo = source.SanadNo;
                // The report stores the source's Id under SanadId.
                destination.SanadId = source.Id;
                destination.SanadSt = source.SanadSt;
                destination.SanadType = source.SanadType;
                destination.UserGuid = source.UserGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Sum totals the Debit of every detail row. For example, rows with debits 100, 250
                // and 0 give 350. An empty list sums to 0, and a null list falls back to 0m
                // through the ?? operator.
                destination.Sum = source?.ListSanad_Det?.Sum(q => q.Debit) ?? 0m;
                destination.StatusId = source.StatusId;
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Maps a sequence of SanadBusiness into report rows, one item at a time, through the
        /// overload above.
        /// </summary>
        public Task<List<SanadReportBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadBusiness> source, List<SanadReportBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
