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
    /// Copies only the order, master and placement links of a bill line, stamped with the caller's
    /// context.
    /// </summary>
    public class BillDetailMapper : IItemAsyncMapper<BillDetailBusiness, BillDetailBusiness>
    {

        /// <summary>
        /// A null source returns null. The destination's own Guid and any fields not listed here
        /// are left as the destination had them.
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

                if (destination == null)
                    destination = new BillDetailBusiness(contextGuid);

                #region BillDetail

                // The context comes from the argument, so a copy can be moved into another
                // context.
                destination.ContextGuid = contextGuid;
                destination.OrderGuid = source.OrderGuid;
                destination.MasterGuid = source.MasterGuid;
                destination.PlacementGuid = source.PlacementGuid;

                #endregion

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        public Task<List<BillDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<BillDetailBusiness> source, List<BillDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


        public static BillDetailMapper Instance { get; private set; } = new BillDetailMapper();
    }
}
