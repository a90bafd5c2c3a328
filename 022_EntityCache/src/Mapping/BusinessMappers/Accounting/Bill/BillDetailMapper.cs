/*
 * Copies bill lines from one BillDetailBusiness into another, keeping the source's identity but
 * taking the context from the caller; the list overload passes sequences through MapperUtilities
 * with this mapper.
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
    /// <summary>
    /// Copies a bill line's identity, status, time and its order, master and placement links,
    /// stamped with the caller's context.
    /// </summary>
    public class BillDetailMapper : IItemAsyncMapper<BillDetailBusiness, BillDetailBusiness>
    {

        /// <summary>
        /// A null source returns null.
        /// </summary>
        public Task<BillDetailBusiness> MapAsync(string contextGuid, BillDetailBusiness source, BillDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A destination passed by the caller is filled in place and returned, so the same
                // object comes back; otherwise a new one is built for the context.
                if (destination == null)
                    destination = new BillDetailBusiness(contextGuid);

                #region BillDetail

                destination.ContextGuid = contextGuid;
                // The source Guid is kept, so the copy refers to the same bill line and only
                // ContextGuid changes.
                destination.Guid = source.Guid;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.OrderGuid = source.OrderGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.PlacementGuid = source.PlacementGuid;

                #endregion

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Errors are logged without a message and rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }
        }


        public Task<List<BillDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<BillDetailBusiness> source, List<BillDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


        /// <summary>
        /// Shared instance for callers that do not construct their own mapper.
        /// </summary>
        public static BillDetailMapper Instance { get; private set; } = new BillDetailMapper();
    }
}
