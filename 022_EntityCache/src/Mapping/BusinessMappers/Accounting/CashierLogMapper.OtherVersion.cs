/*
 * Copies cashier log records between the web entity and the business entity, and between two
 * business entities, one field at a time. Each single-item MapAsync returns a completed task and
 * does no awaiting. A null source yields null. A supplied destination has its fields overwritten
 * in place; otherwise a new object is created. The business-side overloads also stamp the caller's
 * context identifier onto the result. The list overloads hand each collection to a shared utility,
 * passing this mapper for the per-item work. Any exception is logged and rethrown unchanged.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// One class serves three mapping directions, so callers that are typed against any of these
    /// interfaces can share the single Instance.
    /// </summary>
    public class CashierLogMapper : IItemAsyncMapper<Business.Accounting.CashiersLogBusiness, WebCashierLog>,
        IItemAsyncMapper<Business.Accounting.CashiersLogBusiness, Business.Accounting.CashiersLogBusiness>,
        IItemAsyncMapper<WebCashierLog, Business.Accounting.CashiersLogBusiness>
    {
        /// <summary>
        /// The setter is private, but the constructor is public, so separate instances can still be
        /// created; the mapper keeps no state of its own.
        /// </summary>
        public static CashierLogMapper Instance { get; private set; } = new CashierLogMapper();
        /// <summary>
        /// Business to web: copies the log fields onto the web entity and returns the same object
        /// that was passed in as destination, if one was given.
        /// </summary>
        public Task<WebCashierLog> MapAsync(string contextGuid, Business.Accounting.CashiersLogBusiness source, WebCashierLog destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // The cast to object forces a reference comparison, so any overloaded equality
                // operator on the entity type is bypassed. A null source returns null even when a
                // destination was supplied.
                if ((object)source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // When the caller passes an existing object, it is filled in place, and any field
                // not listed below keeps its previous value.
                if ((object)destination == null)
                {
                    destination = new WebCashierLog();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;
                destination.Title = source.Title;
                destination.DateM = source.DateM;
                destination.CashierGuid = source.CashierGuid;
                destination.Ser_OLD = source.Ser_OLD;
                destination.Ser_New = source.Ser_New;
                destination.Action = source.Action;
                destination.LogType = source.LogType;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.System = source.System; 
                // In this direction DateUtc is copied as stored, not recomputed from DateM.
                destination.DateUtc = source.DateUtc;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // The exception is logged through the static Serilog logger, and the bare throw
                // then rethrows it with its original stack trace, so callers still see the
                // failure.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Business to business copy. The result's ContextGuid comes from the contextGuid argument,
        /// not from the source, so a record can be moved into another context.
        /// </summary>
        public Task<Business.Accounting.CashiersLogBusiness> MapAsync(string contextGuid, Business.Accounting.CashiersLogBusiness source, Business.Accounting.CashiersLogBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if ((object)source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if ((object)destination == null)
                {
                    // The constructor already receives contextGuid, but the assignment below is
                    // still needed for a destination the caller supplied.
                    destination = new Business.Accounting.CashiersLogBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid; // مهم: نکاشت ContextGuid واقعی
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;
                destination.Title = source.Title;
                destination.LogType = source.LogType;
                destination.DateM = source.DateM;
                destination.CashierGuid = source.CashierGuid;
                destination.Ser_OLD = source.Ser_OLD;
                destination.Ser_New = source.Ser_New;
                destination.Action = source.Action;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.System = source.System; 
                destination.DateUtc = source.DateUtc;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Web to business: maps the same fields as the reverse direction, but derives DateUtc
        /// instead of copying it.
        /// </summary>
        public Task<Business.Accounting.CashiersLogBusiness> MapAsync(string contextGuid, WebCashierLog source, Business.Accounting.CashiersLogBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if ((object)source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if ((object)destination == null)
                {
                    destination = new Business.Accounting.CashiersLogBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid; // مهم: نکاشت ContextGuid واقعی
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;
                destination.Title = source.Title;
                destination.LogType = source.LogType;
                destination.DateM = source.DateM;
                destination.CashierGuid = source.CashierGuid;
                destination.Ser_OLD = source.Ser_OLD;
                destination.Ser_New = source.Ser_New;
                destination.Action = source.Action;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.System= source.System;
                // DateUtc is recomputed from DateM, so any DateUtc value held by the web entity is
                // ignored. For example, under a local offset of +03:30, a DateM of 12:00 local
                // time becomes 08:30 UTC.
                destination.DateUtc = source.DateM.ToUniversalTime();
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Maps a whole collection of web records into business records. The utility receives this
        /// mapper, which implements the item mapping for this type pair, together with the context
        /// and transaction name.
        /// </summary>
        public Task<List<Business.Accounting.CashiersLogBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCashierLog> source, List<Business.Accounting.CashiersLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebCashierLog, Business.Accounting.CashiersLogBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
        /// <summary>
        /// Same delegation for business-to-business copies, using the same fixed numeric argument
        /// as the other list overloads.
        /// </summary>
        public Task<List<Business.Accounting.CashiersLogBusiness>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.CashiersLogBusiness> source, List<Business.Accounting.CashiersLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<Business.Accounting.CashiersLogBusiness, Business.Accounting.CashiersLogBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
        /// <summary>
        /// Same delegation for business-to-web lists; a supplied destination list is passed through
        /// to the utility.
        /// </summary>
        public Task<List<WebCashierLog>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.CashiersLogBusiness> source, List<WebCashierLog> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<Business.Accounting.CashiersLogBusiness, WebCashierLog>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
