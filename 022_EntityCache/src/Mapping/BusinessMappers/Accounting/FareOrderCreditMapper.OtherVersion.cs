/*
 * Maps FareOrderCredit records from the business object to its web form and back, and also between
 * two business objects. The web form carries three display values, TafsilName, TafsilCode and
 * MoeinName, which only the business-to-web mapping copies. The two mappings that produce a
 * business object copy Guid, TafsilGuid, MoeinGuid, Status and ViewOrder, and the
 * business-to-business one also copies Modified. Each single-item mapping returns null for a null
 * source, reuses a supplied destination, logs and rethrows errors, and completes synchronously
 * behind Task.FromResult.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;


namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    public class FareOrderCreditMapper :
            IItemAsyncMapper<FareOrderCreditBusiness, WebFareOrderCredit>,
            IItemAsyncMapper<FareOrderCreditBusiness, FareOrderCreditBusiness>,
            IItemAsyncMapper<WebFareOrderCredit, FareOrderCreditBusiness>
    {
        /// <summary>
        /// Shared instance; the class has no instance fields.
        /// </summary>
        public static FareOrderCreditMapper Instance { get; private set; } = new FareOrderCreditMapper();

        /// <summary>
        /// Business to web. This is the widest mapping in the file: it writes nine properties,
        /// including the three display values.
        /// </summary>
        public Task<WebFareOrderCredit> MapAsync(string contextGuid, FareOrderCreditBusiness source, WebFareOrderCredit destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a null result. A destination passed in is not modified and
                // is simply not returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is overwritten in place, so properties not set below keep
                // their previous values.
                if (destination == null)
                    destination = new WebFareOrderCredit();

                destination.Guid = source.Guid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.Status = source.Status;
                destination.ViewOrder = source.ViewOrder;
                // TafsilName, TafsilCode and MoeinName are read from the business object here;
                // neither of the two business-bound mappings below writes them.
                destination.TafsilName = source.TafsilName;
                destination.TafsilCode = source.TafsilCode;
                destination.MoeinName = source.MoeinName;
                destination.Modified = source.Modified;
            }
            catch (Exception ex)
            {
                // The error is logged with an empty message and rethrown unchanged with throw;.
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business to business. The constructor takes contextGuid, and ContextGuid is assigned
        /// again so that a reused destination is rebound to this context.
        /// </summary>
        public Task<FareOrderCreditBusiness> MapAsync(string contextGuid, FareOrderCreditBusiness source, FareOrderCreditBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new FareOrderCreditBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.Status = source.Status;
                destination.ViewOrder = source.ViewOrder;
                destination.Modified = source.Modified;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web to business. This mapping fills identity, link, status and order fields; on a reused
        /// destination, any property not assigned here keeps what it held before.
        /// </summary>
        public Task<FareOrderCreditBusiness> MapAsync(string contextGuid, WebFareOrderCredit source, FareOrderCreditBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new FareOrderCreditBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.Status = source.Status;
                destination.ViewOrder = source.ViewOrder;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// The three list methods differ only in their element types. Each hands the source,
        /// destination list and tranName, together with this instance, to
        /// MapperUtilities.MapListAsync.
        /// </summary>
        public Task<List<WebFareOrderCredit>> MapListAsync(string contextGuid, IEnumerable<FareOrderCreditBusiness> source, List<WebFareOrderCredit> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<FareOrderCreditBusiness>> MapListAsync(string contextGuid, IEnumerable<FareOrderCreditBusiness> source, List<FareOrderCreditBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<FareOrderCreditBusiness>> MapListAsync(string contextGuid, IEnumerable<WebFareOrderCredit> source, List<FareOrderCreditBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
