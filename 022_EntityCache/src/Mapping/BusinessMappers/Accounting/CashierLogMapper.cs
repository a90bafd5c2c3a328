/*
 * Copies cashier log records between CashiersLogBusiness and WebCashierLog in three directions:
 * business to web, business to business and web to business. Every item overload returns an
 * already completed task. That task holds null for a null source; otherwise it holds the passed or
 * newly created destination after a field-by-field copy. The list overloads pass the whole
 * sequence and this mapper to MapperUtilities.MapListAsync, with type arguments naming which
 * pairing applies. Only business targets are bound to the contextGuid argument, and only the
 * web-to-business path recomputes DateUtc instead of copying it.
 */
using System;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Business.Accounting;




namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    public class CashierLogMapper
        : IItemAsyncMapper<CashiersLogBusiness, WebCashierLog>,
            IItemAsyncMapper<CashiersLogBusiness, CashiersLogBusiness>,
            IItemAsyncMapper<WebCashierLog, CashiersLogBusiness>
    {
        // متد جدید برای استفاده به صورت singleton
        public static CashierLogMapper Instance { get; private set; } = new CashierLogMapper();

        // متد غیر استاتیک
        public Task<WebCashierLog> MapAsync(string contextGuid,CashiersLogBusiness source, WebCashierLog destination = null, string tranName = "",
            CancellationToken token = default)
        {
            // Nothing is awaited and the method is not async, so an exception leaves the call
            // itself before any task is returned, instead of surfacing as a faulted task.
            try
            {
                // A null source yields a null result whatever destination was passed, and that
                // destination is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A caller-supplied destination is overwritten in place and returned as the same
                // reference, so anything not assigned below keeps its earlier value.
                if (destination == null)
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
                destination.NewSerializedData = source.NewSerializedData;
                destination.OldSerializedData = source.OldSerializedData;
                destination.Action = source.Action;

                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.System = source.System;

                // Copied as stored here, whereas the web-to-business overload derives it from
                // DateM.
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception es)
            {
                // The empty message template means the log entry carries only the exception; the
                // bare throw then rethrows it with its stack trace intact.
                Serilog.Log.Error(es, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Same parameter list as the business-to-web overload apart from the destination type, so
        /// a call that leaves destination out matches both and will not compile without a typed
        /// destination.
        /// </summary>
        public Task<CashiersLogBusiness> MapAsync(
            string contextGuid,
            CashiersLogBusiness source,
            CashiersLogBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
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
                    destination = new CashiersLogBusiness(contextGuid);
                }

                // Assigned even when the constructor above already set it, so a destination
                // supplied by the caller is also rebound to contextGuid; the source's own
                // ContextGuid is never read.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;
                destination.Title = source.Title;
                destination.DateM = source.DateM;
                destination.CashierGuid = source.CashierGuid;
                destination.NewSerializedData = source.NewSerializedData;
                destination.OldSerializedData = source.OldSerializedData;
                destination.Action = source.Action;

                destination.DateUtc = source.DateUtc;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.System = source.System;
            }
            catch (Exception es)
            {
                Serilog.Log.Error(es, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<CashiersLogBusiness> MapAsync(
            string contextGuid,
            WebCashierLog source,
            CashiersLogBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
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
                    destination = new CashiersLogBusiness(contextGuid);
                }

                // As in the business copy, the destination ends up bound to contextGuid whether it
                // was created here or passed in.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.SanadGuid = source.SanadGuid;
                destination.SanadType = source.SanadType;
                destination.Title = source.Title;
                destination.DateM = source.DateM;
                destination.CashierGuid = source.CashierGuid;
                destination.NewSerializedData = source.NewSerializedData;
                destination.OldSerializedData = source.OldSerializedData;
                destination.Action = source.Action;

                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.System = source.System;

                // Recomputed from DateM with ToUniversalTime rather than read from the web object.
                // For example, a DateM of 10:00 read as local time on a machine at +03:30 becomes
                // 06:30 UTC, while a value already in UTC keeps the same instant.
                destination.DateUtc = source.DateM.ToUniversalTime();
            }
            catch (Exception es)
            {
                Serilog.Log.Error(es, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// The explicit type arguments name the web-to-business pairing, which matters because this
        /// mapper implements three pairings and is itself passed as the item mapper.
        /// </summary>
        public Task<List<CashiersLogBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebCashierLog> source,
            List<CashiersLogBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebCashierLog, CashiersLogBusiness>(
                source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Shares its source type with the overload below, so callers pick between the two through
        /// the type of the destination list.
        /// </summary>
        public Task<List<CashiersLogBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<CashiersLogBusiness> source,
            List<CashiersLogBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<CashiersLogBusiness, CashiersLogBusiness>(
                source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Its sequence parameter is named sources, so a call using the named argument source: does
        /// not reach this overload.
        /// </summary>
        public Task<List<WebCashierLog>> MapListAsync(
            string contextGuid,
            IEnumerable<CashiersLogBusiness> sources,
            List<WebCashierLog> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<CashiersLogBusiness, WebCashierLog>(
                sources, contextGuid, this, destination, tranName);
        }
    }
}
