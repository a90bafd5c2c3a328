/*
 * Builds PlacementBusiness objects either from another PlacementBusiness or from a WebPlacement
 * received from the web service, always in the caller's context. The business copy is asynchronous
 * because it asks the source for its number under the accounting system, passing on the token and
 * the transaction name, while the web copy takes the number directly. Each source type has its own
 * list overload, and each passes this mapper to MapperUtilities, so the element type of the
 * sequence decides which item conversion applies.
 */
using EntityCache.Business.Accounting.Bill;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Bill
{
    public class PlacementMapper : IItemAsyncMapper<PlacementBusiness, PlacementBusiness>, IItemAsyncMapper<WebPlacement, PlacementBusiness>
    {

        public async Task<PlacementBusiness> MapAsync(string contextGuid, PlacementBusiness source, PlacementBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Returns null without touching a passed destination.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                    destination = new PlacementBusiness(contextGuid);

                #region Placement

                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.MasterGuid = source.MasterGuid;
                // The number is read through GetNumberAsync with EnSystem.Accounting rather than
                // copied as a field, so this step awaits and can fail or be cancelled through the
                // token; any such failure is logged and rethrown below.
                destination.SetNumber(await source.GetNumberAsync(EnSystem.Accounting, token, tranName));
                destination.GroupGuid = source.GroupGuid;
                destination.ItemCount = source.ItemCount;
                destination.Price = source.Price;
                destination.ExtraPrice = source.ExtraPrice;

                #endregion

                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<PlacementBusiness>> MapListAsync(string contextGuid, IEnumerable<PlacementBusiness> source, List<PlacementBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


        /// <summary>
        /// A placement received from the web service, in the given context.
        /// </summary>
        public Task<PlacementBusiness> MapAsync(string contextGuid, WebPlacement source, PlacementBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // Unlike the business overload, this path has no try block, so exceptions reach the
            // caller without being logged here.
            if (source == null)
                return Task.FromResult<PlacementBusiness>(null);
            destination ??= new PlacementBusiness(contextGuid);
            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.Status = source.Status;
            // A missing master or group link on the web object becomes Guid.Empty, so the business
            // object never holds null for them.
            destination.MasterGuid = source.MasterGuid ?? Guid.Empty;
            destination.SetNumber(source.Number);
            destination.GroupGuid = source.GroupGuid ?? Guid.Empty;
            destination.ItemCount = source.ItemCount;
            destination.Price = source.Price;
            destination.ExtraPrice = source.ExtraPrice;
            // Title is set only on this path; the business-to-business copy leaves the
            // destination's Title as it was.
            destination.Title = source.Title;
            return Task.FromResult(destination);
        }

        public Task<List<PlacementBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPlacement> source, List<PlacementBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Shared instance; it serves both the business and the web conversions.
        /// </summary>
        public static PlacementMapper Instance { get; private set; } = new PlacementMapper();
    }
}
