/*
 * Maps status report update entries between SanadStatusReportUpdatesBusiness and
 * WebSanadStatusReportUpdates, and copies business entries onto business entries. Sixteen fields,
 * from Guid and AsGuid through the status, cashier, ordinal, DateM and delivery values, are
 * assigned in every direction. ContextGuid is written only on business destinations, from the
 * argument, before the other fields. The single-item methods do their work synchronously and
 * return Task.FromResult. The list overloads rely on MapperUtilities, which receives this mapper
 * so that each element uses the matching direction.
 */
using EntityCache.Business.Accounting.Sanad;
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
    /// Two of the three directions start from the business type and differ only in destination.
    /// Calls must therefore supply a typed destination to resolve the overload.
    /// </summary>
    public class SanadStatusReportUpdatesMapper : IItemAsyncMapper<SanadStatusReportUpdatesBusiness, WebSanadStatusReportUpdates>
        , IItemAsyncMapper<SanadStatusReportUpdatesBusiness, SanadStatusReportUpdatesBusiness>
        , IItemAsyncMapper<WebSanadStatusReportUpdates, SanadStatusReportUpdatesBusiness>
    {
        /// <summary>
        /// Business-to-web mapping. The supplied web entry is changed in place, or a new one is
        /// made, and that reference is returned.
        /// </summary>
        public Task<WebSanadStatusReportUpdates> MapAsync(string contextGuid,
            SanadStatusReportUpdatesBusiness source,
            WebSanadStatusReportUpdates destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result, even if a destination object was passed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new WebSanadStatusReportUpdates();
                }

                // Identity and link guids are copied, not generated, so the web entry refers to
                // the same records as its source.
                destination.Guid = source.Guid;
                destination.AsGuid = source.AsGuid;
                destination.Modified = source.Modified;
                destination.AsType = source.AsType;
                destination.Description = source.Description;
                destination.Status = source.Status;
                // StatusId is copied next to Status, so both keep the source's pair on a reused
                // destination.
                destination.StatusId = source.StatusId;
                destination.CashierGuid = source.CashierGuid;
                destination.Ordinal = source.Ordinal;
                // DateM and Modified are taken from the source unchanged. Mapping does not refresh
                // either value.
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
            }
            catch (Exception exp)
            {
                // Written to Serilog with an empty message and rethrown with a bare throw. The
                // method is not async, so the exception reaches the caller directly.
                Log.Error(exp, "");
                throw;
            }
            // The normal return sits after the try block. Only the null case returns inside it.
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-business copy. ContextGuid comes from the argument, so the copy can belong
        /// to a different context than the source.
        /// </summary>
        public Task<SanadStatusReportUpdatesBusiness> MapAsync(string contextGuid,
            SanadStatusReportUpdatesBusiness source,
            SanadStatusReportUpdatesBusiness destination = default,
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
                    // A new business entry gets the context at construction. The assignment below
                    // covers destinations the caller supplied.
                    destination = new SanadStatusReportUpdatesBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.AsGuid = source.AsGuid;
                destination.Modified = source.Modified;
                destination.AsType = source.AsType;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.StatusId = source.StatusId;
                destination.CashierGuid = source.CashierGuid;
                destination.Ordinal = source.Ordinal;
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web-to-business mapping. Every field is copied and the context comes from the argument.
        /// </summary>
        public Task<SanadStatusReportUpdatesBusiness> MapAsync(string contextGuid,
            WebSanadStatusReportUpdates source,
            SanadStatusReportUpdatesBusiness destination = default,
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
                    // Creating the business entry requires the context, unlike the web type.
                    destination = new SanadStatusReportUpdatesBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.AsGuid = source.AsGuid;
                destination.Modified = source.Modified;
                destination.AsType = source.AsType;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.StatusId = source.StatusId;
                destination.CashierGuid = source.CashierGuid;
                destination.Ordinal = source.Ordinal;
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        #region Helper
        /// <summary>
        /// The list form of business-to-web mapping.
        /// </summary>
        public Task<List<WebSanadStatusReportUpdates>> MapListAsync(
            string contextGuid,
            IEnumerable<SanadStatusReportUpdatesBusiness> source,
            List<WebSanadStatusReportUpdates> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The list form of the business-to-business copy.
        /// </summary>
        public Task<List<SanadStatusReportUpdatesBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<SanadStatusReportUpdatesBusiness> source,
            List<SanadStatusReportUpdatesBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The list form of web-to-business mapping. Every resulting entry is bound to contextGuid.
        /// </summary>
        public Task<List<SanadStatusReportUpdatesBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebSanadStatusReportUpdates> source,
            List<SanadStatusReportUpdatesBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion Helper

        #region Singleton
        /// <summary>
        /// Shared instance of a class with no instance fields. The private setter confines
        /// replacement to this class.
        /// </summary>
        public static SanadStatusReportUpdatesMapper Instance { get; private set; } = new SanadStatusReportUpdatesMapper();
        #endregion Singleton

    }
}
