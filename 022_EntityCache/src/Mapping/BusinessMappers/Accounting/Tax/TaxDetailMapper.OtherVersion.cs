/*
 * Copies tax detail rows between the web shape WebTaxDetail and TaxDetailBusiness, and between two
 * TaxDetailBusiness objects. All three item overloads copy the same seven fields: Guid,
 * MasterGuid, the fee, product and profit tax percents, Ordinal and Description. The two overloads
 * that produce TaxDetailBusiness require a caller-made destination and also stamp ContextGuid. The
 * overload that produces WebTaxDetail builds one when none is passed and sets no context. Work is
 * synchronous and returned through Task.FromResult, and exceptions inside the try blocks are
 * logged to WebErrorLog and rethrown.
 */
using EntityCache.Business.Accounting.Tax;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Tax
{
    public class TaxDetailMapper : IItemAsyncMapper<WebTaxDetail, TaxDetailBusiness>, IItemAsyncMapper<TaxDetailBusiness, TaxDetailBusiness>,
    IItemAsyncMapper<TaxDetailBusiness, WebTaxDetail>
    {
        /// <summary>
        /// One instance is shared; the class keeps no fields.
        /// </summary>
        public static TaxDetailMapper Instance { get; private set; } = new TaxDetailMapper();
        /// <summary>
        /// Fills a caller-supplied TaxDetailBusiness from a WebTaxDetail and stamps it with
        /// contextGuid.
        /// </summary>
        public Task<TaxDetailBusiness> MapAsync(string contextGuid, WebTaxDetail source, TaxDetailBusiness destination = null, string tranName = "", CancellationToken token=default)
        {
            // Checked before the try and before the source test: a null destination throws
            // ArgumentException even for a null source, and that throw skips WebErrorLog.
            if (destination == null)
            {
                throw new ArgumentException("Please Pass New Destination");
            }
            try
            {
                // A null source yields null rather than the destination passed in.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.FeeTaxPercent = source.FeeTaxPercent;
                destination.ProductTaxPercent = source.ProductTaxPercent;
                destination.ProfitTaxPercent = source.ProfitTaxPercent;
                destination.Ordinal = source.Ordinal;
                destination.Description = source.Description;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Business-to-business copy with the same fields and rules as the web overload above; the
        /// percents and Ordinal are assigned, not recalculated.
        /// </summary>
        public Task<TaxDetailBusiness> MapAsync(string contextGuid, TaxDetailBusiness source, TaxDetailBusiness destination = null, string tranName = "", CancellationToken token=default)
        {
            if (destination == null)
            {
                throw new ArgumentException("Please Pass New Destination");
            }
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.FeeTaxPercent = source.FeeTaxPercent;
                destination.ProductTaxPercent = source.ProductTaxPercent;
                destination.ProfitTaxPercent = source.ProfitTaxPercent;
                destination.Ordinal = source.Ordinal;
                destination.Description = source.Description;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Unlike the other two overloads, this one allows a null destination and replaces it with
        /// a new WebTaxDetail, so callers may pass nothing.
        /// </summary>
        public Task<WebTaxDetail> MapAsync(string contextGuid, TaxDetailBusiness source, WebTaxDetail destination = null, string tranName = "", CancellationToken token=default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // The null-source test runs first, so no WebTaxDetail is created for a null
                // source.
                if (destination == null)
                {
                    destination = new WebTaxDetail();

                }
                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.FeeTaxPercent = source.FeeTaxPercent;
                destination.ProductTaxPercent = source.ProductTaxPercent;
                destination.ProfitTaxPercent = source.ProfitTaxPercent;
                destination.Ordinal = source.Ordinal;
                destination.Description = source.Description;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Each list overload hands MapperUtilities this mapper, and the generic pair picks the
        /// matching item overload, including its rule on a null destination.
        /// </summary>
        public Task<List<TaxDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTaxDetail> source, List<TaxDetailBusiness> destination = null, string tranName = "", CancellationToken token=default)
        {

            return MapperUtilities.MapListAsync<WebTaxDetail, TaxDetailBusiness>
            (source, contextGuid, this, destination, tranName);

        }

        public Task<List<TaxDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TaxDetailBusiness> source, List<TaxDetailBusiness> destination = null, string tranName = "", CancellationToken token=default)
        {
            return MapperUtilities.MapListAsync<TaxDetailBusiness, TaxDetailBusiness>
            (source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Builds a web list from business items; the item overload creates each WebTaxDetail when
        /// none is given.
        /// </summary>
        public Task<List<WebTaxDetail>> MapListAsync(string contextGuid, IEnumerable<TaxDetailBusiness> source, List<WebTaxDetail> destination = null, string tranName = "", CancellationToken token=default)
        {
            return MapperUtilities.MapListAsync<TaxDetailBusiness, WebTaxDetail>
            (source, contextGuid, this, destination, tranName);
        }
    }
}
