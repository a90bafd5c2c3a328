using EntityCache.Business.Accounting.Tax;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;



namespace EntityCache.Mapping.BusinessMappers.Accounting.Tax
{
    /// <summary>
    /// Mapper to map <see cref="TaxBusiness"/> with <see cref="WebTax"/>.
    /// </summary>
    public class TaxMapper :
        IItemAsyncMapper<WebTax, TaxBusiness>,
        IItemAsyncMapper<TaxBusiness, TaxBusiness>,
        IItemAsyncMapper<TaxBusiness, WebTax>
    {
        /// <summary>
        /// Map <see cref="WebTax"/> into a <see cref="TaxBusiness"/> object.
        /// </summary>
        /// <param name="contextGuid">Context unique identifier.</param>
        /// <param name="source">The <see cref="WebTax"/> object to be mapped.</param>
        /// <param name="destination">The mapped <see cref="TaxBusiness"/> object.</param>
        /// <param name="tranName">Transaction name.</param>
        /// <returns>
        /// A task containing the MapAsync asynchronous operation.
        /// The task result (<see cref="TaxBusiness"/>) contains
        /// the result of the mapping operation.
        /// </returns>
        public async Task<TaxBusiness> MapAsync(string contextGuid, WebTax source, TaxBusiness destination = default!, string tranName = "", CancellationToken token = default)
        {
            // Unlike TaxDetailMapper, this overload creates a TaxBusiness when no destination is
            // passed, so callers may omit it.
            try
            {
                // A null source returns null before any destination is created. A passed
                // destination is left untouched.
                if (source is null)
                {
                    destination = default!;
                    return destination;
                }
                if (destination is null)
                {
                    // The destination must exist before the detail loop, because each detail line
                    // is created with it as the parent.
                    destination = new TaxBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Slug = source.Slug;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                // Null and empty detail lists are treated alike. The loop is skipped and the
                // destination keeps whatever detail lines it already had.
                if (source.DetailList?.Any() == true)
                {
                     foreach(var item in source.DetailList)
                     {
                        // TaxDetailMapper requires an existing destination, so each line is first
                        // created through the factory with this record as its parent and then
                        // filled.
                        var itemBusiness = await TaxDetailBusiness.GetFactoryAsync(destination, token, tranName);
                        // A null item in the source list maps to null, which is then passed on to
                        // AddDetailListAsync.
                        itemBusiness = await TaxDetailMapper.Instance.MapAsync(contextGuid, item, itemBusiness, tranName, token);
                        // Lines are awaited one at a time, so they are added in source order.
                        // Nothing here clears the destination's lines first, so mapping into a
                        // destination that already has lines adds to them.
                        await destination.AddDetailListAsync(itemBusiness);
                     }
                }
                return destination;
            }
            catch (Exception ex)
            {
                // Because this method is async, exceptions, including those from detail mapping,
                // reach the caller as a faulted task. The empty log message leaves the exception
                // as the only context.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Map <see cref="TaxBusiness"/> into a <see cref="TaxBusiness"/> object.
        /// </summary>
        /// <param name="contextGuid">Context unique identifier.</param>
        /// <param name="source">The <see cref="TaxBusiness"/> object to be mapped.</param>
        /// <param name="destination">The mapped <see cref="TaxBusiness"/> object.</param>
        /// <param name="tranName">Transaction name.</param>
        /// <returns>
        /// A task containing the MapAsync asynchronous operation.
        /// The task result (<see cref="TaxBusiness"/>) contains
        /// the result of the mapping operation.
        /// </returns>
        public async Task<TaxBusiness> MapAsync(string contextGuid, TaxBusiness source, TaxBusiness destination = default!, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = default!;
                    return destination;
                }
                if (destination is null)
                {
                    destination = new TaxBusiness(contextGuid);
                }
                // This mirrors the web-to-business overload field for field, so a field added to
                // one should be added to the other.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Slug = source.Slug;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                if (source.DetailList?.Any() == true)
                {
                     foreach(var item in source.DetailList)
                     {
                        // Each detail line is built as a new object owned by the destination
                        // rather than shared with the source record.
                        var itemBusiness = await TaxDetailBusiness.GetFactoryAsync(destination, token, tranName);
                        itemBusiness = await TaxDetailMapper.Instance.MapAsync(contextGuid, item, itemBusiness, tranName, token);
                        await destination.AddDetailListAsync(itemBusiness);
                     }
                }
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Map <see cref="TaxBusiness"/> into a <see cref="WebTax"/> object.
        /// </summary>
        ///<param name="contextGuid">Context unique identifier.</param>
        /// <param name="source">The <see cref="TaxBusiness"/> object to be mapped.</param>
        /// <param name="destination">The mapped <see cref="WebTax"/> object.</param>
        /// <param name="tranName">Transaction name.</param>
        /// <returns>
        /// A task containing the MapAsync asynchronous operation.
        /// The task result (<see cref="WebTax"/>) contains
        /// the result of the mapping operation.
        /// </returns>
        public async Task<WebTax> MapAsync(string contextGuid, TaxBusiness source, WebTax destination = default!, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null without creating a WebTax.
                if (source is null)
                {
                    destination = default!;
                    return destination;
                }
                if (destination is null)
                {
                    destination = new WebTax();
                }
                // No context identifier is written to the web object.
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Slug = source.Slug;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                // When the source has no detail lines, DetailList is not assigned. A reused WebTax
                // keeps its earlier list, and a new one keeps its initial value.
                if (source.DetailList?.Any() == true)
                {
                    // A fresh list is passed each time, so the result replaces any existing
                    // DetailList instead of appending to it.
                    destination.DetailList = await TaxDetailMapper.Instance.MapListAsync(contextGuid, source.DetailList, new List<WebTaxDetail>(), tranName, token);
                }
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Map <see cref="WebTax"/> List to a <see cref="TaxBusiness"/> List.
        /// </summary>
        /// <param name="contextGuid">Context unique identifier.</param>
        /// <param name="source">The <see cref="WebTax"/> object to be mapped.</param>
        /// <param name="destination">The mapped <see cref="TaxBusiness"/> object. Default this parameter to set.</param>
        /// <param name="tranName">Transaction name.</param>
        /// <returns>
        /// A task containing the MapAsync asynchronous operation.
        /// The task result (<see cref="TaxBusiness"/>) contains
        /// the result of the mapping operation.
        /// </returns>
        public Task<List<TaxBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTax> source, List<TaxBusiness> destination = default!, string tranName = "", CancellationToken token = default)
        {
            // Each WebTax goes through the single-item mapping above, so its detail lines are
            // carried along with it.
            return MapperUtilities.MapListAsync(source, contextGuid,
                this,
                destination, tranName,
                20);
        }

        /// <summary>
        /// Map <see cref="TaxBusiness"/> List to a <see cref="TaxBusiness"/> List.
        /// </summary>
        /// <param name="contextGuid">Context unique identifier.</param>
        /// <param name="source">The <see cref="TaxBusiness"/> object to be mapped.</param>
        /// <param name="destination">The mapped <see cref="TaxBusiness"/> object. Default this parameter to set.</param>
        /// <param name="tranName">Transaction name.</param>
        /// <returns>
        /// A task containing the MapAsync asynchronous operation.
        /// The task result (<see cref="TaxBusiness"/>) contains
        /// the result of the mapping operation.
        /// </returns>
        public Task<List<TaxBusiness>> MapListAsync(string contextGuid, IEnumerable<TaxBusiness> source, List<TaxBusiness> destination = default!, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid,
                this,
                destination, tranName,
                20);
        }

        /// <summary>
        /// Map <see cref="TaxBusiness"/> List to a <see cref="WebTax"/> List.
        /// </summary>
        /// <param name="contextGuid">Context unique identifier.</param>
        /// <param name="source">The <see cref="TaxBusiness"/> object to be mapped.</param>
        /// <param name="destination">The mapped <see cref="WebTax"/> object. Default this parameter to set.</param>
        /// <param name="tranName">Transaction name.</param>
        /// <returns>
        /// A task containing the MapAsync asynchronous operation.
        /// The task result (<see cref="WebTax"/>) contains
        /// the result of the mapping operation.
        /// </returns>
        public Task<List<WebTax>> MapListAsync(string contextGuid, IEnumerable<TaxBusiness> source, List<WebTax> destination = default!, string tranName = "", CancellationToken token = default)
        {
            // Each TaxBusiness is converted with its detail lines into a new web detail list per
            // record.
            return MapperUtilities.MapListAsync(source, contextGuid,
                this,
                destination, tranName,
                20);
        }

        /// <summary>
        /// The static instance of the <see cref="TaxMapper"/> object.
        /// </summary>
        public static TaxMapper Instance { get; private set; } = new TaxMapper();
    }
}
