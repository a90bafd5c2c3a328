using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Tax;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Tax
{
    /// <summary>
    /// Mapper to map TaxDetailBusiness with WebTaxDetail.
    /// </summary>
    public class TaxDetailMapper :
        IItemAsyncMapper<WebTaxDetail, TaxDetailBusiness>,
        IItemAsyncMapper<TaxDetailBusiness, TaxDetailBusiness>,
        IItemAsyncMapper<TaxDetailBusiness, WebTaxDetail>
    {
        /// <summary>
        /// Map <see cref="WebTaxDetail"/> into a <see cref="TaxDetailBusiness"/> object.
        /// </summary>
        /// <param name="contextGuid">Context unique identifier.</param>
        /// <param name="source">The <see cref="WebTaxDetail"/> object to be mapped.</param>
        /// <param name="destination">The mapped <see cref="TaxDetailBusiness"/> object.</param>
        /// <param name="tranName">Transaction name.</param>
        /// <returns>
        /// A task containing the MapAsync asynchronous operation.
        /// The task result (<see cref="TaxDetailBusiness"/>) contains
        /// the result of the mapping operation.
        /// </returns>
        public Task<TaxDetailBusiness> MapAsync(string contextGuid, WebTaxDetail source, TaxDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // The destination is checked before the source, so a missing destination throws even
            // when the source is null. The throw sits outside the try block, so it is not logged.
            // Because this method is not async, it reaches the caller directly rather than through
            // the returned task.
            if (destination is null)
            {
                throw new ArgumentException("Please Pass New Destination");
            }
            try
            {
                // A null source yields a null result. The destination passed in is left unchanged,
                // so a caller holding its own reference still sees the old values.
                if (source is null)
                {
                    destination = default!;
                    return Task.FromResult(destination);
                }
                // Every field is overwritten from the source, including null strings. The context
                // identifier comes from the argument, not from the source.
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
            catch(Exception ex)
            {
                // The log entry has an empty message, so the exception carries all the context.
                // Rethrowing without an argument keeps the original stack trace.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Map <see cref="TaxDetailBusiness"/> into a <see cref="TaxDetailBusiness"/> object.
        /// </summary>
        /// <param name="contextGuid">Context unique identifier.</param>
        /// <param name="source">The <see cref="TaxDetailBusiness"/> object to be mapped.</param>
        /// <param name="destination">The mapped <see cref="TaxDetailBusiness"/> object.</param>
        /// <param name="tranName">Transaction name.</param>
        /// <returns>
        /// A task containing the MapAsync asynchronous operation.
        /// The task result (<see cref="TaxDetailBusiness"/>) contains
        /// the result of the mapping operation.
        /// </returns>
        public Task<TaxDetailBusiness> MapAsync(string contextGuid, TaxDetailBusiness source, TaxDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // The same rule as the web-to-business overload applies: a destination is required,
            // and its absence is reported before the source is examined. TaxMapper relies on this
            // by creating each detail line through TaxDetailBusiness.GetFactoryAsync before
            // mapping into it.
            if (destination is null)
            {
                throw new ArgumentException("Please Pass New Destination");
            }
            try
            {
                if (source is null)
                {
                    destination = default!;
                    return Task.FromResult(destination);
                }
                // This copies into the given object rather than cloning. Source and destination
                // may be the same instance, in which case only the context identifier actually
                // changes.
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
            catch(Exception ex)
            {
                // Exceptions from this non-async method surface synchronously at the call, not as
                // a faulted task.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Map <see cref="TaxDetailBusiness"/> into a <see cref="WebTaxDetail"/> object.
        /// </summary>
        ///<param name="contextGuid">Context unique identifier.</param>
        /// <param name="source">The <see cref="TaxDetailBusiness"/> object to be mapped.</param>
        /// <param name="destination">The mapped <see cref="WebTaxDetail"/> object.</param>
        /// <param name="tranName">Transaction name.</param>
        /// <returns>
        /// A task containing the MapAsync asynchronous operation.
        /// The task result (<see cref="WebTaxDetail"/>) contains
        /// the result of the mapping operation.
        /// </returns>
        public Task<WebTaxDetail> MapAsync(string contextGuid, TaxDetailBusiness source, WebTaxDetail destination = default!, string tranName = "", CancellationToken token = default)
        {
            // Unlike the two overloads above, a null destination is allowed here and is replaced
            // by a new WebTaxDetail.
            try
            {
                if (source is null)
                {
                    destination = default!;
                    return Task.FromResult(destination);
                }
                if (destination is null)
                {
                    destination = new WebTaxDetail();
                }
                // No context identifier is written to the web object; only the record fields are
                // copied.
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
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Map <see cref="WebTaxDetail"/> List to a <see cref="TaxDetailBusiness"/> List.
        /// </summary>
        /// <param name="contextGuid">Context unique identifier.</param>
        /// <param name="source">The <see cref="WebTaxDetail"/> object to be mapped.</param>
        /// <param name="destination">The mapped <see cref="TaxDetailBusiness"/> object. Default this parameter to set.</param>
        /// <param name="tranName">Transaction name.</param>
        /// <returns>
        /// A task containing the MapAsync asynchronous operation.
        /// The task result (<see cref="TaxDetailBusiness"/>) contains
        /// the result of the mapping operation.
        /// </returns>
        public Task<List<TaxDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTaxDetail> source, List<TaxDetailBusiness> destination = default!, string tranName = "", CancellationToken token = default)
        {
            // The element types of source and destination decide which of this class's three item
            // mappings MapperUtilities applies. The last argument is passed through unchanged, and
            // the same value is used by all list overloads in both mappers.
            return MapperUtilities.MapListAsync(source, contextGuid, 
                this,
                destination, tranName, 
                20);
        }

        /// <summary>
        /// Map <see cref="TaxDetailBusiness"/> List to a <see cref="TaxDetailBusiness"/> List.
        /// </summary>
        /// <param name="contextGuid">Context unique identifier.</param>
        /// <param name="source">The <see cref="TaxDetailBusiness"/> object to be mapped.</param>
        /// <param name="destination">The mapped <see cref="TaxDetailBusiness"/> object. Default this parameter to set.</param>
        /// <param name="tranName">Transaction name.</param>
        /// <returns>
        /// A task containing the MapAsync asynchronous operation.
        /// The task result (<see cref="TaxDetailBusiness"/>) contains
        /// the result of the mapping operation.
        /// </returns>
        public Task<List<TaxDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TaxDetailBusiness> source, List<TaxDetailBusiness> destination = default!, string tranName = "", CancellationToken token = default)
        {
            // When source and destination lists are both business lists, the items go through the
            // business-to-business mapping above, which rejects a null destination.
            return MapperUtilities.MapListAsync(source, contextGuid, 
                this,
                destination, tranName, 
                20);
        }

        /// <summary>
        /// Map <see cref="TaxDetailBusiness"/> List to a <see cref="WebTaxDetail"/> List.
        /// </summary>
        /// <param name="contextGuid">Context unique identifier.</param>
        /// <param name="source">The <see cref="TaxDetailBusiness"/> object to be mapped.</param>
        /// <param name="destination">The mapped <see cref="WebTaxDetail"/> object. Default this parameter to set.</param>
        /// <param name="tranName">Transaction name.</param>
        /// <returns>
        /// A task containing the MapAsync asynchronous operation.
        /// The task result (<see cref="WebTaxDetail"/>) contains
        /// the result of the mapping operation.
        /// </returns>
        public Task<List<WebTaxDetail>> MapListAsync(string contextGuid, IEnumerable<TaxDetailBusiness> source, List<WebTaxDetail> destination = default!, string tranName = "", CancellationToken token = default)
        {
            // The resulting web detail objects get no context identifier, matching the single-item
            // mapping.
            return MapperUtilities.MapListAsync(source, contextGuid, 
                this,
                destination, tranName, 
                20);
        }

        /// <summary>
        /// The static instance of the <see cref="TaxDetailMapper"/> object.
        /// </summary>
        public static TaxDetailMapper Instance { get; private set; } = new TaxDetailMapper();
    }
}
